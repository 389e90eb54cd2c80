/*
 * Drives the menu and overlay UI through a simulated host, checking fade alphas, active roots,
 * camera position and flow state. Each test either builds an Arena or builds bare objects, and
 * advances time with Run in 1/60 s frames or with Host.Step directly. Later tests cover the label
 * that reveals its text step by step, wrapped-line chunking and the scoped panel lifetime. The
 * last ones cover mirroring children across several roots and forwarding input messages to
 * ancestors, using small nested types that count or log calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UITests
{
    /// <summary>
    /// xUnit creates a new instance for every test method, so each test starts from a freshly reset
    /// host.
    /// </summary>
    public UITests() { Host.Reset(); }

    /// <summary>
    /// Converts seconds into whole 60 Hz frames. For example, 0.2 s gives Math.Round(12.0) = 12
    /// steps of 1/60 s, and the rounding stops float error in products like 0.6f*60 from losing a
    /// frame.
    /// </summary>
    static void Run(float s) { for (int i = 0; i < Math.Round(s * 60); i++) Host.Step(1f / 60); }

    /// <summary>
    /// Positions are compared as their two-decimal text form rather than as exact floats.
    /// </summary>
    static string Cam(Arena a) => a.flow.mainCamera.transform.position.ToString();

    [Fact]
    public void UIManagerTitleFadePlayAndMenus()
    {
        Arena a = Arena.Build(TextWriter.Null);
        UIManager ui = a.ui;
        Assert.Equal("(0.00, 5.00, -30.00)", Cam(a));
        ui.OnSelectPlay();
        // After 0.2 s the fade is nearly opaque but the title menu is still up. The menu switch,
        // the camera move and the PlayerAreJoining state only show once alpha reaches 1 by 0.3 s.
        Run(0.2f);
        Assert.True(ui.blackFadeImage.color.a > 0.9f && ui.m_menuTitleRoot.activeSelf);
        Run(0.1f);
        Assert.Equal(1f, ui.blackFadeImage.color.a);
        Assert.Equal("(0.00, 15.00, -12.00)", Cam(a));
        Assert.Equal(MainGameFlow.FlowState.PlayerAreJoining, a.flow.FlowSate);
        Assert.True(!ui.m_menuTitleRoot.activeSelf && ui.m_menuPlayRoot.activeSelf);
        Assert.True(a.flow.mainCamera.GetComponent<OnEnableTweenDepthOfField>().enabled);
        // A further 0.6 s brings the fade back to fully transparent.
        Run(0.6f);
        Assert.Equal(0f, ui.blackFadeImage.color.a);
        // The stripes are turned on first so the test can show that OnGameStarted hides them along
        // with the play menu.
        ui.m_blackStripesRoot.SetActive(true);
        ui.OnGameStarted();
        Assert.False(ui.m_menuPlayRoot.activeSelf || ui.m_blackStripesRoot.activeSelf);
        // The menus root is switched off beforehand so the test can show that OnGameOver turns it
        // back on.
        ui.m_menusRoot.SetActive(false);
        ui.OnGameOver();
        Assert.True(ui.m_menusRoot.activeSelf && ui.m_menuGameOverRoot.activeSelf);
    }

    [Fact]
    public void UIManagerBlackStripesFadeInHoldFadeOutThenFight()
    {
        Arena a = Arena.Build(TextWriter.Null);
        UIManager ui = a.ui;
        // With the flow component disabled, the later move from GameInit to DivinityFight comes
        // from the stripes sequence finishing.
        a.flow.enabled = false;
        // A 1 s fade-out keeps the midpoint check simple. Zeroing the pause timer ends the hold,
        // and 0.5 s later the top stripe alpha is 0.5 to one decimal.
        ui.m_blackStripesFadeOutTime = 1;
        ui.DisplayBlackStripes(true);
        Run(0.3f);
        Assert.True(ui.m_blackStripesRoot.activeSelf);
        Assert.True(ui.m_blackStripeTop.color.a >= 1);
        Run(1);
        Assert.True(ui.m_blackStripeBottom.color.a >= 1);
        Assert.Equal(MainGameFlow.FlowState.GameInit, a.flow.FlowSate);
        ui.m_blackStripesPauseTimer = 0;
        Run(0.5f);
        Assert.Equal(0.5f, ui.m_blackStripeTop.color.a, 1);
        // Another 0.55 s passes the end of the 1 s fade-out with margin. After that the root is
        // hidden and the fight state has begun.
        Run(0.55f);
        Assert.False(ui.m_blackStripesRoot.activeSelf);
        Assert.Equal(MainGameFlow.FlowState.DivinityFight, a.flow.FlowSate);
    }

    [Fact]
    public void UIManagerWeldevexColourLastsOneUpdate()
    {
        // A colour passed to UpdateGameStatus lasts for that one call only. A call without a
        // colour sets white, even over a colour assigned directly to the label.
        var red = new Color(1, 0, 0, 1);
        var w = new GameObject("W").AddComponent<UIManagerWeldevex>();
        w.gameStatus = w.gameObject.AddComponent<UILabel>();
        w.gameStatus.color = red;
        w.UpdateGameStatus("a");
        Assert.Equal(Color.white, w.gameStatus.color);
        w.UpdateGameStatus("b", red);
        Assert.Equal(red, w.gameStatus.color);
        w.UpdateGameStatus("c");
        Assert.Equal(Color.white, w.gameStatus.color);
        Assert.Equal("c", w.gameStatus.text);
    }

    /// <summary>
    /// A 0.1 s reveal delay means that steps of half that length show each stage twice.
    /// </summary>
    static UIAppearingLabel Label()
    {
        var l = new GameObject("L").AddComponent<UIAppearingLabel>();
        l.textDelay = 0.1f;
        return l;
    }

    [Fact]
    public void UIAppearingLabelRevealsByDelayWithTagsWhole()
    {
        var l = Label();
        int done = 0;
        l.onCompleteCallback = () => done++;
        l.text = "ab[ff0000]c";
        var seen = new List<string>();
        // Ten 0.05 s steps reveal one unit every two steps. The tag [ff0000] appears as a single
        // unit, not character by character, and the callback fires once when c is shown.
        for (int i = 0; i < 10; i++) { Host.Step(0.05f); seen.Add(l.cachedLabel.text); }
        Assert.Equal(",,a,a,ab,ab,ab[ff0000],ab[ff0000],ab[ff0000]c,ab[ff0000]c", string.Join(",", seen));
        Assert.Equal(1, done);
        l.text = "xyz";
        // ForceDisplayText shows the whole text at once, and it also counts as a completion for
        // the callback.
        l.ForceDisplayText();
        Assert.Equal("xyz", l.cachedLabel.text);
        Assert.Equal(2, done);
        Run(1);
        Assert.Equal("xyz", l.cachedLabel.text);
        // Setting empty text must leave the label not animating.
        l.text = "";
        Run(1);
        Assert.False(l.isAnimatingText);
    }

    [Fact]
    public void UIAppearingLabelSplitsWrappedLinesIntoChunks()
    {
        var l = Label();
        // Ten glyphs fit "aaa bbb " (8) but not "aaa bbb ccc" (11), so each line holds two words.
        // With two lines per chunk, seven words make two chunks; with one line per chunk they make
        // four (2, 2, 2, 1).
        l.cachedLabel.width = 10 * UILabel.GlyphWidth;
        l.lineNumbersBeforeStopping = 2;
        const string t = "aaa bbb ccc ddd eee fff ggg";
        Assert.Equal(new[] { "aaa bbb ccc ddd ", "eee fff ggg " }, l.GetSplitText(t));
        // After splitting, the label holds the full text again.
        Assert.Equal(t, l.cachedLabel.text);
        l.lineNumbersBeforeStopping = 1;
        Assert.Equal(4, l.GetSplitText(t).Count);
    }

    /// <summary>
    /// Counts Initialize and Deinitialize calls, passes itself to the custom init callback, and
    /// exposes the protected FlipChildren method.
    /// </summary>
    class Panel : BaseDynamicUI
    {
        public int inits, deinits;
        public override void Initialize(Action<BaseDynamicUI> customInit) { inits++; customInit(this); }
        public override void Deinitialize() => deinits++;
        public void Flip(List<Transform> roots, bool flip) => FlipChildren(roots, flip);
    }

    [Fact]
    public void ScopedUIInitializesThenDeinitializesAndDestroys()
    {
        var go = new GameObject("P");
        // The object starts inactive so the test can show that ScopedUI activates it before
        // calling Initialize.
        go.SetActive(false);
        var p = go.AddComponent<Panel>();
        BaseDynamicUI given = null;
        using (new ScopedUI(go.transform, d => given = d))
        {
            Assert.True(go.activeSelf && p.inits == 1 && given == p);
            Assert.Equal(0, p.deinits);
        }
        Assert.Equal(1, p.deinits);
        // The object only reads as Unity-null after a host step, so the destroy check comes after
        // Host.Step.
        Host.Step(0.1f);
        Assert.True(go == null);
    }

    /// <summary>
    /// Parents all the children first and then positions them in enumeration order, at the given x
    /// values with y = 2.
    /// </summary>
    static Transform Root(params float[] xs)
    {
        var r = new GameObject("R").transform;
        foreach (float x in xs) new GameObject("C").transform.parent = r;
        int i = 0;
        foreach (Transform c in r) c.localPosition = new Vector3(xs[i++], 2, 0);
        return r;
    }

    /// <summary>
    /// Joins child x positions across the roots in order; for example, Root(1,2) and Root(3) give
    /// "1,2,3,".
    /// </summary>
    static string Xs(params Transform[] roots)
    {
        var s = "";
        foreach (var r in roots) foreach (Transform c in r) s += c.localPosition.x + ",";
        return s;
    }

    [Fact]
    public void BaseDynamicUIFlipsChildrenAcrossRootsAndCapitalizes()
    {
        var p = new GameObject("P").AddComponent<Panel>();
        Transform a = Root(1, 2), b = Root(3);
        var roots = new List<Transform> { a, b };
        // Flipping negates x for the children of every root in the list, and flipping back
        // restores it. y stays at 2.
        p.Flip(roots, true);
        Assert.Equal("-1,-2,-3,", Xs(a, b));
        p.Flip(roots, false);
        Assert.Equal("1,2,3,", Xs(a, b));
        Assert.Equal(2f, b.GetChild(0).localPosition.y);
        // Each word's first letter is capitalised, and the double space is kept as it is.
        Assert.Equal("Hello  Big World", BaseDynamicUI.Capitalize("hello  big world"));
    }

    /// <summary>
    /// Logs the object name, a message tag and the argument for each handler. The _up variants
    /// record the alternate message names.
    /// </summary>
    class Rec : MonoBehaviour
    {
        public static List<string> log = new List<string>();
        void L(string m, object a = null) => log.Add(name + m + a);
        void OnClick() => L("C"); void OnClick_up() => L("Cu");
        void OnDrag(Vector2 d) => L("D", d.x); void OnDrag_up(Vector2 d) => L("Du", d.x);
        void OnPress(bool p) => L("P", p); void OnPress_up(bool p) => L("Pu", p);
        void OnScroll(float d) => L("S", d); void OnScroll_up(float d) => L("Su", d);
    }

    [Fact]
    public void ForwardNGUIMessagesReachAncestorsOnly()
    {
        Transform g = new GameObject("g").transform, p = new GameObject("p").transform, c = new GameObject("c").transform;
        p.parent = g;
        c.parent = p;
        foreach (var t in new[] { g, p, c }) t.gameObject.AddComponent<Rec>();
        // The forwarder is attached only to the child. The child's own Rec never logs, so each
        // message reaches the parent and then the grandparent.
        var f = c.gameObject.AddComponent<ForwardNGUIMessages>();
        // The handlers are non-public, so they are invoked through reflection, with a one-element
        // argument array or none for OnClick.
        void Send(string m, object a = null) =>
            typeof(ForwardNGUIMessages).GetMethod(m, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f, a == null ? null : new[] { a });
        void All() { Send("OnClick"); Send("OnDrag", new Vector2(4, 0)); Send("OnPress", true); Send("OnScroll", 2f); }
        Rec.log.Clear();
        All();
        Assert.Equal("pC,gC,pD4,gD4,pPTrue,gPTrue,pS2,gS2", string.Join(",", Rec.log));
        Rec.log.Clear();
        // The flag switches every forwarded message to its _up name.
        f.sendAlternateMessage = true;
        All();
        Assert.Equal("pCu,gCu,pDu4,gDu4,pPuTrue,gPuTrue,pSu2,gSu2", string.Join(",", Rec.log));
    }
}
