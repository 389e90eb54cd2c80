/*
 * Holds the menu screens and drives three screen effects: it moves the camera to a menu view at
 * start and back when play is chosen, runs a two-step black fade, and shows cinematic black
 * stripes. Awake keeps the first instance as the singleton and records the camera pose before
 * moving the camera. The stripes run as a small state machine in Update: they fade in, wait until
 * the pause timer is at or below zero, fade out, then hide themselves and switch the game flow
 * state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	#region Variables
	private static UIManager s_instance;

	[Header("MainMenu Variables")]
	public Transform rootCameraPositionOrigin;
	public Image blackFadeImage;
 
	[Header("Black Stripes Settings")]
	public float m_blackStripesFadeInTime;
	public float m_blackStripesFadeOutTime;
	public float m_blackStripesPauseTime;

	[Header("Cached Variables - Menus Root")]
	public GameObject m_menusRoot;
	public GameObject m_menuPlayRoot;
	public GameObject m_menuCreditsRoot;
	public GameObject m_menuHowToRoot;
	public GameObject m_menuGameOverRoot;
	public GameObject m_menuTitleRoot;

	[Header("Cached Variables - Black Stripes")]
	public GameObject m_blackStripesRoot;
	public Image m_blackStripeBottom;
	public Image m_blackStripeTop;
	public List<MonoBehaviour> m_blackStripesComponentsOnShow;
	public List<MonoBehaviour> m_blackStripesComponentsOnHide;
	public bool m_displayBlackStripes;
	public bool m_blackStripesActivated;
	public float m_blackStripesFadeTimer;
	public float m_blackStripesPauseTimer;
	public bool m_debugDisplayBlackStripes;

	private Vector3 originalCameraPosition;
	private Vector3 originalCameraRotation;

	public static UIManager Instance
	{
		get{ return s_instance; }
	}
	#endregion

	#region Private Methods
	private void Awake()
	{
		if(s_instance == null){
			s_instance = this;
		}
		// Saves the gameplay camera pose and parks the camera at the menu origin, so
		// MainGameFlow.Instance must already be set when this Awake runs; OnSelectPlay later
		// restores the saved pose.
		originalCameraPosition = MainGameFlow.Instance.mainCamera.transform.position;
		originalCameraRotation = MainGameFlow.Instance.mainCamera.transform.eulerAngles;
		MainGameFlow.Instance.mainCamera.transform.position = rootCameraPositionOrigin.transform.position;
		MainGameFlow.Instance.mainCamera.transform.rotation = rootCameraPositionOrigin.transform.rotation;

	}
	#endregion

	#region Public Methods
	private void Update()
	{
		// Setting the debug flag in the Inspector starts the stripes once and then clears itself.
		if(m_debugDisplayBlackStripes){
			m_debugDisplayBlackStripes = false;
			DisplayBlackStripes(true);
		}
		if(m_displayBlackStripes){
			if(!m_blackStripesActivated){
				m_blackStripesFadeTimer -= Time.deltaTime;
				Color col = m_blackStripeBottom.color;
				// During the fade-in, alpha rises as the timer counts down, e.g. a 2 s fade-in
				// leaves 1.5 on the timer after 0.5 s, giving an alpha of 0.25.
				col.a = 1.0f - (m_blackStripesFadeTimer/ m_blackStripesFadeInTime);
				m_blackStripeBottom.color = col;
				m_blackStripeTop.color = col;
				if (m_blackStripesFadeTimer <= 0.0f){
					// Once the stripes are fully shown, the state moves to the pause and fade-out
					// step, and the components in both lists are disabled.
					m_blackStripesActivated = true;
					m_blackStripesFadeTimer = m_blackStripesFadeOutTime;
					m_blackStripesPauseTimer = m_blackStripesPauseTime;
					foreach(MonoBehaviour script in m_blackStripesComponentsOnShow){
						script.enabled = false;
					}
					foreach(MonoBehaviour script in m_blackStripesComponentsOnHide){
						script.enabled = false;
					}
				}
			}else{
				if(m_blackStripesPauseTimer <= 0.0f){
					m_blackStripesFadeTimer -= Time.deltaTime;
					Color col = m_blackStripeBottom.color;
					// Alpha falls from 1 to 0 as the fade-out timer counts down.
					col.a = (m_blackStripesFadeTimer/ m_blackStripesFadeOutTime);
					m_blackStripeBottom.color = col;
					m_blackStripeTop.color = col;
					
					if (m_blackStripesFadeTimer <= 0.0f){
						// When the fade-out ends, the stripes hide and the flow moves to
						// DivinityFight.
						DisplayBlackStripes(false, true, MainGameFlow.FlowState.DivinityFight);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each call resets the stripes to the fade-in step with a full fade-in timer. Showing the
	/// stripes enables the OnShow components, and the flow state changes only when asked.
	/// </summary>
	public void DisplayBlackStripes(bool _mustDisplay, bool _changeGameFlow = false, MainGameFlow.FlowState _newState = MainGameFlow.FlowState.DivinityFight)
	{
		m_displayBlackStripes = _mustDisplay;
		m_blackStripesActivated = false;
		m_blackStripesFadeTimer = m_blackStripesFadeInTime;
		m_blackStripesRoot.SetActive(_mustDisplay);

		if(_mustDisplay){
			foreach(MonoBehaviour script in m_blackStripesComponentsOnShow){
				script.enabled = true;
			}
		}

		if(_changeGameFlow){
			MainGameFlow.Instance.SetState(_newState);
		}
	}

	public void OnGameStarted()
	{
		m_menuCreditsRoot.SetActive(false);
		m_menuHowToRoot.SetActive(false);
		m_menuPlayRoot.SetActive(false);
		m_blackStripesRoot.SetActive(false);
	}

	public void OnGameOver()
	{
		m_menusRoot.SetActive(true);
		m_menuGameOverRoot.SetActive(true);
	}

	public void OnSelectPlay()
	{
		// The camera swap and menu change run while the screen is fully black, so the jump is
		// hidden.
		FadeToBlack(null, ()=>
		{
			MainGameFlow.Instance.mainCamera.transform.position = originalCameraPosition;
			MainGameFlow.Instance.mainCamera.transform.eulerAngles = originalCameraRotation;
			MainGameFlow.Instance.EnterPlayersLobby();
			m_menuTitleRoot.SetActive(false);
			m_menuPlayRoot.SetActive(true);
			MainGameFlow.Instance.mainCamera.GetComponent<OnEnableTweenDepthOfField>().focusRange = 1;
			MainGameFlow.Instance.mainCamera.GetComponent<OnEnableTweenDepthOfField>().enabled = true;
		});
	}

	public void FadeToBlack(Action onCompleteAction = null, Action onCompleteStepAction = null)
	{
		// Fades to black in 0.25 s, runs the step action, waits 0.3 s, fades back in over 0.25 s,
		// then runs the final action, 0.8 s in all.
		blackFadeImage.DOFade(1f, 0.25f).OnComplete(() =>
		{
			if(onCompleteStepAction != null){
				onCompleteStepAction();
			}

			blackFadeImage.DOFade(0f, 0.25f).SetDelay(0.3f).OnComplete(() => 
			{
				if(onCompleteAction != null){
					onCompleteAction();
				}
			});
		});
	}
	#endregion
}
