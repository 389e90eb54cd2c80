/*
 * Drives the match as a state machine. Players join in the lobby, and the game runs until a
 * character's faith reaches faithAmountToTriggerEnding. That character is then pulled into the
 * divinity, and a fight lasts until it dies or is the last playing character. Faith reports arrive
 * through OnCharacterGainFaith, which tracks the leader and triggers step rewards and the unleash.
 * TriggerUnleashMode and the later states rely on currentBestCharacter having been set by an
 * earlier report.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HeavyDutyInspector;
using InControl;
using System.Linq;
using UnityEngine.SceneManagement;

public class MainGameFlow : MonoSingletonPrefab<MainGameFlow>
{
    public enum FlowState
    {
        GameInit = 0,
        PlayerAreJoining = 1,
        IsGameRunning = 2,
        EndOfGame = 3,
        /// <summary>
        /// SpawningDivinity and DivinityFight take the implicit values 4 and 5.
        /// </summary>
        SpawningDivinity,
        DivinityFight
    }

    private FlowState currentFlowState = FlowState.GameInit;

    public FlowState FlowSate
    {
        get { return currentFlowState; }
    }

    private int currentMaxDivinity;
    /// <summary>
    /// Set only by OnCharacterGainFaith, and stays null until some character reports more faith
    /// than zero.
    /// </summary>
    private CharacterBehaviour currentBestCharacter;

    public int faithAmountToTriggerEnding = 100;
    [Range(0, 100)]
    public int m_faithAmountStep1 = 30;
    [Range(0, 100)]
    public int m_faithAmountStep2 = 60;

    [Header("Spawning Divinity Stuff")]
    public int m_divinityLife = 30;
    public float m_divinitySpeedMultiplier = 1;
    public int m_divinityDamage = 1;

    public float m_divinitySpeedToReach = 10;
    public float m_divinityReachTime;
    public float m_divinityInitialDistance = 666;

    public List<PossessedMonk> m_allMonks;
    public Vector3 m_divinityInitialPosition;

    public GameObject[] m_divinityVisualToPlug;
    public GameObject m_divinityWeaponRoot;

    public GameObject[] m_divinityObjectsToShow;
    public GameObject[] m_divinityObjectsToHide;

    public List<BossSkill> m_bossSkills;

    /// <summary>
    /// Stays -1 unless a game over passes a winner; the divinity fight passes 666 when the leader
    /// dies.
    /// </summary>
    public int m_playerWinnerIndex = -1;

    [ComponentSelection]
    public AudioSource firstLoop;
    [ComponentSelection]
    public AudioSource action1Loop;
    [ComponentSelection]
    public AudioSource action2Loop;

    public string m_mainSceneName;

    private List<CharacterBehaviour> allCharacters = new List<CharacterBehaviour>();
    public List<CharacterBehaviour> AllCharacters
    {
        get { return allCharacters; }
    }

    private List<CharacterBehaviour> allPlayingCharacters = new List<CharacterBehaviour>();
    public List<CharacterBehaviour> AllPlayingCharacters
    {
        get { return allPlayingCharacters; }
    }

    public Divinity divinity;
    public WaveManager waveManager;
    public List<GameObject> m_allPickups;

    public Camera mainCamera;

    private void Awake()
    {
        if (mainCamera == null)
            mainCamera = Camera.main;

        m_mainSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    public void AddCharacterOnGame(CharacterBehaviour ch)
    {
        if (!allCharacters.Contains(ch))
        {
            allCharacters.Add(ch);
        }

        // Re-sorting by PlayerIndex after every add lets ListenToPlayerInputsToStart pair device i
        // with allCharacters[i].
        allCharacters = allCharacters.OrderBy(x => x.PlayerIndex).ToList();
    }

    public void AddPlayingCharacterOnGame(CharacterBehaviour ch, bool add)
    {
        if (add)
        {
            if (!allPlayingCharacters.Contains(ch))
            {
                allPlayingCharacters.Add(ch);
                ch.m_hasJoinedGame = true;
            }
        }
        else if (allPlayingCharacters.Contains(ch))
        {
            allPlayingCharacters.Remove(ch);
            ch.m_hasJoinedGame = false;
        }
    }

    public void OnCharacterGainFaith(CharacterBehaviour character, int currentCharacterDivinity)
    {
        // Strictly greater, so on a tie the character that reached the value first stays the
        // leader.
        if (currentMaxDivinity < currentCharacterDivinity)
        {
            currentMaxDivinity = currentCharacterDivinity;
            currentBestCharacter = character;
        }


        // Only one branch runs per call. A jump from 20 to 65 with steps 30 and 60 grants step 2
        // now, and step 1 on the next report, because the flag for step 1 is still false.
        if (currentCharacterDivinity >= faithAmountToTriggerEnding)
        {
            TriggerUnleashMode();
        }
        else if (currentCharacterDivinity >= m_faithAmountStep2 && !character.m_hasReachedStep2)
        {
            character.m_hasReachedStep2 = true;
            divinity.SpawnPickup();
            character.OnCompleteStep2();
        }
        else if (currentCharacterDivinity >= m_faithAmountStep1 && !character.m_hasReachedStep1)
        {
            character.m_hasReachedStep1 = true;
            divinity.SpawnPickup();
            character.OnCompleteStep1();
        }
    }

    private void TriggerUnleashMode()
    {
        foreach (CharacterBehaviour ch in allPlayingCharacters)
        {
            if (ch == currentBestCharacter)
            {
                ch.Unleash();
                // The starting distance and position feed the lerp and shrink in Update's
                // SpawningDivinity case. Gravity is turned off so physics does not pull against
                // the position set each frame.
                m_divinityInitialDistance = Vector3.Distance(ch.transform.position, divinity.transform.position);
                m_divinityInitialPosition = ch.transform.position;
                currentBestCharacter.GetComponentInChildren<Rigidbody>().useGravity = false;
            }
            else
            {
                ch.BeatTheDivinity();
            }
        }

        // Iterating from the end keeps indices valid if a monk leaves m_allMonks while dying.
        for (int i = m_allMonks.Count - 1; i >= 0; i--)
        {
            m_allMonks[i].OnDie(false);
        }

        waveManager.StartWave(false);

        // Crossfades the music over one second: the first action loop fades out while the second
        // starts and fades in.
        action1Loop.DOFade(0.0f, 1);
        action2Loop.Play();
        action2Loop.DOFade(1.0f, 1);

        foreach (GameObject go in m_divinityObjectsToShow)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in m_divinityObjectsToHide)
        {
            go.SetActive(false);
        }
        UIManager.Instance.DisplayBlackStripes(true, false, FlowState.DivinityFight);
        currentFlowState = FlowState.SpawningDivinity;
        divinity.OnStartDivinityPossession();
    }

    private void Update()
    {
        switch (currentFlowState)
        {
            case FlowState.PlayerAreJoining:
                ListenToPlayerInputsToStart();
                break;

            case FlowState.SpawningDivinity:
                m_divinityReachTime += Time.deltaTime;
                // Lerp's t is speed times elapsed time, clamped at 1, so with the default speed of
                // 10 the leader arrives after 0.1 s.
                currentBestCharacter.transform.position = Vector3.Lerp(m_divinityInitialPosition,
                                                                       divinity.transform.position,
                                                                       m_divinitySpeedToReach * m_divinityReachTime);

                var currentDistance = Vector3.Distance(currentBestCharacter.transform.position, divinity.transform.position);
                if (currentDistance >= 0.5f)
                {
                    // Scale follows the remaining fraction of the distance, so halfway there the
                    // leader is at half size.
                    currentBestCharacter.transform.localScale = Vector3.one * currentDistance / m_divinityInitialDistance;
                }
                else
                {
                    // Being closer than 0.5 units counts as arrival: the divinity awakens and the
                    // fight begins.
                    AwakeDivinity();
                    UIManager.Instance.m_blackStripesPauseTimer = 0f;
                    currentFlowState = FlowState.DivinityFight;
                }
                break;

            case FlowState.DivinityFight:

                // Each branch calls OnGameOver, which leaves this state, so the result is reported
                // once. A dead leader gives index 666, and a living leader who is the last playing
                // character wins.
                if (currentBestCharacter.m_lifeCurrent <= 0)
                {
                    OnGameOver(666);
                }
                else if (allPlayingCharacters.Count == 1 && currentBestCharacter.m_lifeCurrent > 0)
                {
                    OnGameOver(currentBestCharacter.PlayerIndex);
                }
                break;
        }
    }

    private void ListenToPlayerInputsToStart()
    {
        bool validPlayers = false;
        // Device i drives allCharacters[i], with Action1 to join and Action2 to leave. There must
        // be at least as many characters as devices.
        for (int i = 0; i < InputManager.Devices.Count; i++)
        {
            if (InputManager.Devices[i].Action1.WasPressed)
            {
                allCharacters[i].JoinParty();
            }
            if (InputManager.Devices[i].Action2.WasPressed)
            {
                allCharacters[i].LeaveParty();
            }
            if (allCharacters[i].m_hasJoinedGame)
            {
                validPlayers = true;
            }
        }

        // Only the first device's Start begins the game, and only once some character has joined.
        if (InputManager.Devices.Count > 0 && InputManager.Devices[0].GetControl(InputControlType.Start).WasPressed && validPlayers)
        {
            if (allPlayingCharacters.Count != 0)
                EndOfCharacterSelection();
        }
    }



    private void EndOfCharacterSelection()
    {
        UIManager.Instance.OnGameStarted();
        currentFlowState = FlowState.IsGameRunning;

        mainCamera.GetComponent<CameraZoom>().InitCamera();

        // Joined characters are started; the others are dropped from the list and destroyed.
        foreach (CharacterBehaviour ch in allPlayingCharacters)
        {
            if (ch.m_hasJoinedGame)
            {
                ch.GameStarted();
            }
            else
            {
                allPlayingCharacters.Remove(ch);
                Destroy(ch.gameObject);
            }
        }

        waveManager.StartWave(true);

        firstLoop.DOFade(0f, 1);
        action1Loop.Play();
        action1Loop.DOFade(1.0f, 1);
    }

    public void EnterPlayersLobby()
    {
        currentFlowState = FlowState.PlayerAreJoining;
    }

    public void OnGameOver(int _playerWinner = -1)
    {
        m_playerWinnerIndex = _playerWinner;


        UIManager.Instance.OnGameOver();
        // Resets every character in allCharacters, not only those playing.
        for (int i = allCharacters.Count - 1; i >= 0; i--)
        {
            allCharacters[i].m_state = CharacterState.Idle;
            allCharacters[i].ResetCharacterStats();
            allCharacters[i].ResetCharacterWeapon();
        }

        currentFlowState = FlowState.EndOfGame;

        mainCamera.GetComponent<OnEnableTweenDepthOfField>().focusRange = 0.0f;
        mainCamera.GetComponent<OnEnableTweenDepthOfField>().enabled = true;

        // Tweens Time.timeScale to zero over half a second, freezing gameplay that runs on scaled
        // time.
        DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0f, 0.5f);
    }



    void OnApplicationQuit()
    {
        ResetVibration();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ResetVibration();
    }

    /// <summary>
    /// Called on quit and on destroy so no controller is left vibrating.
    /// </summary>
    void ResetVibration()
    {
        foreach (var inputDevice in InputManager.Devices)
        {
            inputDevice.Vibrate(0f);
        }
    }

    public void ShakeCamera()
    {
        if (mainCamera != null)
            mainCamera.GetComponent<OnEnableShake>().enabled = true;
    }

    /// <summary>
    /// Only changes the state; none of the work done by TriggerUnleashMode or
    /// EndOfCharacterSelection runs.
    /// </summary>
    public void SetState(FlowState _newState)
    {
        currentFlowState = _newState;
    }

    public void RegisterMonk(PossessedMonk _monk, bool _mustRegister)
    {
        if (_mustRegister)
        {
            m_allMonks.Add(_monk);
        }
        else
        {
            m_allMonks.Remove(_monk);
        }

    }

    public void AwakeDivinity()
    {
        Debug.Log("Awake Divinity !");
        // The leader takes the divinity visuals and weapon root, and its apparition effect spawns
        // at the divinity. Every other playing character returns to Alive.
        for (int i = allPlayingCharacters.Count - 1; i >= 0; i--)
        {
            if (allPlayingCharacters[i] == currentBestCharacter)
            {
                currentBestCharacter.SwapToDivinity(m_divinityVisualToPlug, m_divinityWeaponRoot);
                GameObject.Instantiate(currentBestCharacter.apparitionEffect, divinity.transform.position, Quaternion.identity);
            }
            else
            {
                allPlayingCharacters[i].m_state = CharacterState.Alive;
            }
        }
    }

    /// <summary>
    /// Unlike AddPlayingCharacterOnGame(false), this leaves m_hasJoinedGame untouched. Dropping to
    /// one player can end a divinity fight in the leader's favour.
    /// </summary>
    public void RemovePlayer(CharacterBehaviour _playerToRemove)
    {
        allPlayingCharacters.Remove(_playerToRemove);
    }

}
