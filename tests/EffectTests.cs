/*
 * Drives the OnEnable effect components, the spin and animation helpers and Pillar through the
 * simulated host, checking frame by frame what each writes to materials, transforms, animations
 * and UI. Each test builds its objects inactive, configures a component, then activates the object
 * so that OnEnable sees the settings. Every Run frame advances time by 0.25 s, so a 1 s duration
 * spans 4 frames and a 0.5 s delay spans 2. Most checks also assert whether a component disabled
 * itself once its work ended, and whether an asset material stayed untouched when an instance or
 * copy was meant to change.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class EffectTests
{
	/// <summary>
	/// Host is static and shared by all tests, so it is reset here; xUnit builds a new instance of
	/// this class for each test.
	/// </summary>
	public EffectTests() { Host.Reset(); }

	static GameObject Off() { var g = new GameObject("g"); g.SetActive(false); return g; }
	/// <summary>
	/// The object is activated only after set runs, so OnEnable reads the configured fields rather
	/// than the defaults.
	/// </summary>
	static T On<T>(GameObject g, Action<T> set = null) where T : Component { var c = g.AddComponent<T>(); set?.Invoke(c); g.SetActive(true); return c; }
	static void Run(int n) { while (n-- > 0) Host.Step(.25f); }
	/// <summary>
	/// Every test material starts with _A at 0 and _C at C0, whose alpha is 0, so any other value
	/// read back means an effect wrote it.
	/// </summary>
	static Material Mat() { var m = new Material("m"); m.SetFloat("_A", 0); m.SetColor("_C", C0); return m; }
	static readonly Color C0 = new Color(.2f, .4f, .6f, 0);
	static Renderer Rend(GameObject g, params Material[] m) { var r = g.AddComponent<MeshRenderer>(); r.sharedMaterials = m; return r; }
	static GameObject Obj() { var g = Off(); Rend(g, Mat()); return g; }
	/// <summary>
	/// F and C read through sharedMaterials, which after an effect runs hold whatever instance or
	/// copy it installed; the Material objects a test keeps are the assets.
	/// </summary>
	static float F(GameObject g, int i = 0) => g.GetComponent<Renderer>().sharedMaterials[i].GetFloat("_A");
	static Color C(GameObject g) => g.GetComponent<Renderer>().sharedMaterial.GetColor("_C");
	/// <summary>
	/// Near allows 1e-3 of drift for transform math, while Eq compares exactly.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3f, a + " " + b);
	static void Eq<T>(T a, T b) => Assert.Equal(a, b);
	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
	static Vector3 Fwd(GameObject g) => g.transform.forward;
	static Animation Anim(GameObject g, AnimationClip c) { var a = g.AddComponent<Animation>(); a.AddClip(c, c.name); a.clip = c; return a; }

	// Each leg takes 4 frames from frame 2 (the 0 delay resumes in frame 1, the tween steps from frame 2).
	static OnEnableAnimateFloatProperty Float(GameObject g, Action<OnEnableAnimateFloatProperty> set) =>
		On<OnEnableAnimateFloatProperty>(g, a => { a.propertyName = "_A"; a.value = 1; a.duration = 1; a.ease = Ease.Linear; set(a); });

	[Fact]
	public void ColorTweensAnInstanceAfterTheDelay()
	{
		var g = Off(); var asset = Mat(); Rend(g, asset);
		var a = On<OnEnableAnimateColorProperty>(g, c => { c.propertyName = "_C"; c.color = new Color(1, 0, 0, 1); c.delay = .5f; c.duration = 1; c.ease = Ease.Linear; });
		// Frames 1 and 2 fall inside the 0.5 s delay, so the color is still C0.
		Run(2); Eq(C0, C(g));
		// The 4-frame tween begins after the delay and runs through frames 3 to 6, so at frame 5
		// it is unfinished and the component is still enabled.
		Run(3); Assert.True(a.enabled);
		// Frame 6 ends the tween: the renderer's instance is red, the asset keeps C0, and the
		// component has disabled itself.
		Run(1); Eq(new Color(1, 0, 0, 1), C(g)); Eq(C0, asset.GetColor("_C")); Assert.False(a.enabled);
	}

	[Fact]
	public void ColorOnlyAlphaKeepsRgbAndResetsOnDisable()
	{
		var g = Obj();
		var a = On<OnEnableAnimateColorProperty>(g, c => { c.propertyName = "_C"; c.tweenOnlyAlpha = c.resetOnDisabling = true; c.duration = 1; c.ease = Ease.Linear; });
		// Frames 2 and 3 are half of the 1 s leg, so alpha is 0.5 while red, green and blue keep
		// C0's values.
		Run(3); Eq(new Color(.2f, .4f, .6f, .5f), C(g));
		// Disabling with resetOnDisabling brings the start color back.
		a.enabled = false; Run(2); Eq(C0, C(g));
	}

	[Fact]
	public void FloatRestartLegsStartOverAlongTheCurve()
	{
		var g = Obj();
		var a = Float(g, c => { c.loops = 2; c.loopType = LoopType.Restart; c.useAnimationCurve = true; c.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(.5f, 1), new Keyframe(1, 1)); });
		// The first leg runs through frames 2 to 5 and the second through frames 6 to 9. Each
		// check reads either a leg's first step (0.5) or a leg's end (0).
		Run(2); Eq(.5f, F(g));
		Run(3); Eq((0f, true), (F(g), a.enabled));
		Run(1); Eq(.5f, F(g));
		Run(3); Eq((0f, false), (F(g), a.enabled));
	}

	[Fact]
	public void FloatYoyoForeverAndResetOnDisable()
	{
		var g = Obj();
		var a = Float(g, c => { c.loops = -1; c.resetOnDisabling = true; });
		// With endless loops, the legs go from 0 to 1 in frames 2 to 5, back to 0 in frames 6 to
		// 9, and forward again in frames 10 to 13.
		Run(5); Eq(1, F(g));
		// Halfway back, in frame 7, the test expects the value field to read 0; after disabling it
		// reads 1 again.
		Run(2); Eq((.5f, 0f), (F(g), a.value));
		Run(2); Eq(0, F(g));
		Run(4); Eq((1f, true), (F(g), a.enabled));
		// Disabling in frame 15 with resetOnDisabling puts the start value 0 back.
		Run(2); a.enabled = false; Eq((0f, 1f), (F(g), a.value));
		Run(1); Eq(0, F(g));
		// With a 1 s delay, disabling after one frame stops the component before any step, so the
		// 0.5 written by hand stays.
		g.GetComponent<Renderer>().sharedMaterial.SetFloat("_A", .5f); a.delay = 1;
		a.enabled = true; Run(1); a.enabled = false; Eq(.5f, F(g));
	}

	[Fact]
	public void FloatIncrementalLegsAddTheOffset()
	{
		var g = Obj();
		var a = Float(g, c => { c.loops = 3; c.loopType = LoopType.Incremental; });
		// Each 4-frame incremental leg adds 1 to where the last one ended: 1 at frame 5, 2 at
		// frame 9 and 3 at frame 13. After that the component is disabled and its value field is
		// back to 1.
		Run(9); Eq(2, F(g));
		Run(4); Eq((3f, false, 1f), (F(g), a.enabled, a.value));
	}

	[Fact]
	public void FloatResetLoopValueEndsEachLeg()
	{
		var g = Obj();
		var a = Float(g, c => { c.loops = 2; c.loopType = LoopType.Restart; c.onResetLoopSetValue = true; c.resetLoopValue = .25f; });
		// With onResetLoopSetValue, each restart leg ends on resetLoopValue (0.25) instead of 1,
		// at frames 5 and 9.
		Run(5); Eq(.25f, F(g));
		Run(4); Eq((.25f, false), (F(g), a.enabled));
	}

	[Fact]
	public void FloatDurationFollowsTheGapOnUnscaledTime()
	{
		var g = Obj(); g.GetComponent<Renderer>().sharedMaterial.SetFloat("_A", .5f);
		// The gap from the start value 0.5 to the target 1 is half, and the 2 s duration becomes 1
		// s, or 4 frames. Setting timeScale to 0 after frame 1 must not stop the tween, since it
		// runs on unscaled time.
		var a = Float(g, c => { c.duration = 2; c.isBasedOnValue = c.isTimeScaleIndependent = true; });
		Run(1); Time.timeScale = 0;
		// Frames 2 to 4 each add 0.125, so 0.5 plus 0.375 gives 0.875; frame 5 reaches 1.
		Run(3); Eq(.875f, F(g));
		Run(1); Eq((1f, false), (F(g), a.enabled));
	}

	[Fact]
	public void FloatWithoutTweeningSetsAtOnceOrBlinksForever()
	{
		var g = Obj(); var h = Obj();
		var a = Float(g, c => c.isTweeningValue = false);
		var b = Float(h, c => { c.isTweeningValue = false; c.loops = -1; c.delay = .25f; });
		// Without tweening, a sets the value at enable and disables itself at once.
		Run(1); Eq((1f, false), (F(g), a.enabled));
		var seen = new List<float>();
		// h is read before each frame: it is 1 right from enable, then flips on every 0.25 s
		// delay, and with endless loops it stays enabled.
		for (int i = 0; i < 4; i++) { seen.Add(F(h)); Run(1); }
		Assert.Equal(new float[] { 1, 0, 1, 0 }, seen);
		Assert.True(b.enabled);
	}

	[Fact]
	public void UVOffsetYoyoNeedsNoNamedProperty()
	{
		var g = Off(); Rend(g, new Material("m"));
		// The offset goes to the material's main texture offset, so no propertyName is set, and
		// the two loops play out and back.
		var a = On<OnEnableAnimateUVOffsetProperty>(g, c => { c.loops = 2; c.destinationValue = new Vector2(1, .5f); c.duration = 1; c.ease = Ease.Linear; });
		var m = g.GetComponent<Renderer>().sharedMaterial;
		Run(5); Eq(new Vector2(1, .5f), m.mainTextureOffset);
		// Frame 7 is halfway back, at half of (1, 0.5). Frame 9 returns the offset to zero,
		// disables the component and restores destinationValue.
		Run(2); Eq(new Vector2(.5f, .25f), m.mainTextureOffset);
		Run(2); Eq((new Vector2(), false, new Vector2(1, .5f)), (m.mainTextureOffset, a.enabled, a.destinationValue));
		// Disabling mid-leg with resetOnDisabling returns the offset to zero.
		a.resetOnDisabling = true; a.enabled = true; Run(3); a.enabled = false; Run(2); Eq(new Vector2(), m.mainTextureOffset);
		// Disabled within its 1 s delay, the component leaves the hand-set offset (1, 1) alone.
		m.mainTextureOffset = new Vector2(1, 1); a.delay = 1; a.enabled = true; Run(1); a.enabled = false; Eq(new Vector2(1, 1), m.mainTextureOffset);
	}

	[Fact]
	public void AnimatePicksIndexedInstanceSharedOrCopy()
	{
		var g = new GameObject[5]; var m = new Material[5]; var a = new OnEnableAnimateProperty[5];
		// Each renderer holds a fresh Mat in slot 0 and m[i] in slot 1, so the test can see
		// whether slot 1's asset itself was written.
		for (int i = 0; i < 5; i++) { g[i] = Off(); m[i] = Mat(); Rend(g[i], Mat(), m[i]); }
		a[0] = Float(g[0], c => { c.matIndex = 1; c.keywordToEnable = "K"; });
		a[1] = Float(g[1], c => { c.matIndex = 1; c.sharedMaterials = true; });
		a[2] = Float(g[2], c => { c.matIndex = 1; c.sharedMaterials = c.createCopyOfMaterialsAndUseIt = true; });
		a[3] = Float(g[3], c => c.matIndex = 2);
		a[4] = Float(g[4], c => { c.matIndex = 1; c.propertyName = "_X"; });
		// Expected, in order: g[0]'s slot 0 is untouched and its slot 1 instance is set, while the
		// asset m[0] is not. m[1] is set in place because it is shared. m[2] is untouched because
		// a copy was set instead. Slot 2 of g[3] is out of range and _X is missing on g[4], so
		// neither changes.
		Run(5); Assert.Equal(new float[] { 0, 1, 0, 1, 0, 1, 0, 0 }, new[] { F(g[0]), F(g[0], 1), m[0].GetFloat("_A"), m[1].GetFloat("_A"), m[2].GetFloat("_A"), F(g[2], 1), F(g[3], 1), F(g[4], 1) });
		var r = g[0].GetComponent<Renderer>().sharedMaterials[1];
		Assert.True(r.IsKeywordEnabled("K") && !m[0].IsKeywordEnabled("K"));
		Eq(("m (Instance)", "m(Copy)"), (r.name, g[2].GetComponent<Renderer>().sharedMaterials[1].name));
		// The two components that found nothing to animate stay enabled; the other three disable
		// themselves after finishing.
		Assert.Equal(new[] { false, false, false, true, true }, Array.ConvertAll(a, x => x.enabled));
	}

	[Fact]
	public void AnimateProjectorAndParticleRenderer()
	{
		var p = Off(); var pm = Mat(); p.AddComponent<Projector>().material = pm;
		var q = Off(); var qm = Mat(); var qp = q.AddComponent<Projector>(); qp.material = qm;
		var s = Off(); var sm = Mat(); s.AddComponent<ParticleSystem>(); var sr = s.AddComponent<ParticleSystemRenderer>(); sr.sharedMaterial = sm;
		Float(p, c => c.useProjector = true);
		Float(q, c => c.useProjector = c.createCopyOfMaterialsAndUseIt = true);
		Float(s, c => c.useParticlesSystem = true);
		// Expected, in order: the projector's asset is set in place; the copying projector leaves
		// its asset untouched and sets its new material; the particle asset is untouched while the
		// renderer's own material is set.
		Run(5); Assert.Equal(new float[] { 1, 0, 1, 0, 1 }, Array.ConvertAll(new[] { pm, qm, qp.material, sm, sr.sharedMaterial }, x => x.GetFloat("_A")));
	}

	[Fact]
	public void AnimateRandomDelayAndDurationAndCancel()
	{
		var g = Obj(); var h = Obj();
		var a = Float(g, c => { c.isDelayRandom = c.isDurationRandom = true; c.delayRandom = c.durationRandom = new Vector2(.5f, 1); });
		var b = Float(h, c => c.delay = .5f);
		Run(1); b.enabled = false;
		// Frame 2 is still inside even the shortest random delay of 0.5 s.
		Run(1); Eq(0, F(g));
		// At most 4 delay frames plus 4 tween frames fit within the 9 frames run. h was disabled
		// during its delay and never changes.
		Run(7); Eq((1f, false, 0f), (F(g), a.enabled, F(h)));
	}

	[Fact]
	public void ChangeMaterialPropertyOnAnInstance()
	{
		var g = Obj(); var m = g.GetComponent<Renderer>().sharedMaterial;
		var a = On<OnEnableChangeMaterialProperty>(g, c => { c.propertyName = "_A"; c.propertyRandomValue = new Vector2(2, 3); });
		// The random value in 2 to 3 reaches the renderer's instance at enable, with no frames
		// run, and the asset keeps 0.
		Assert.InRange(F(g), 2, 3); Eq((0f, false), (m.GetFloat("_A"), a.enabled));
	}

	[Fact]
	public void TextureSwapOnIndexedInstanceOrShared()
	{
		var g = Off(); var m = Mat(); var r = Rend(g, Mat(), m);
		var h = Off(); var n = Mat(); Rend(h, n);
		var a = On<OnEnableTextureSwap>(g, c => { c.matIndex = 1; c.textureName = "_T"; c.textureToSwapTo = new Texture(); });
		On<OnEnableTextureSwap>(h, c => { c.isUsingSharedMaterials = true; c.textureName = "_T"; });
		// g swaps the texture only in slot 1's instance, leaving the asset m and slot 0 alone. h
		// writes _T into its shared asset n even though no texture was set.
		Eq((true, true, false, false, false), (r.sharedMaterials[1].HasProperty("_T"), n.HasProperty("_T"), m.HasProperty("_T"), r.sharedMaterials[0].HasProperty("_T"), a.enabled));
	}

	[Fact]
	public void SwitchMaterialsReplacesInRangeSlot()
	{
		var g = Off(); var r = Rend(g, Mat(), Mat()); var n = new Material("n");
		var a = On<OnEnableSwitchMaterials>(g, c => { c.matIndexToReplace = 1; c.materialToReplace = n; });
		// The slot receives n itself, not a copy.
		Eq((n, false), (r.sharedMaterials[1], a.enabled));
		a.matIndexToReplace = 2; a.enabled = true;
		// With index 2 beyond the two slots nothing is replaced, yet both slots end up as
		// instances.
		Assert.Equal(new[] { "m (Instance)", "n (Instance)" }, Array.ConvertAll(r.sharedMaterials, x => x.name));
	}

	[Fact]
	public void LightParticleRendererUITextureOncePerEnable()
	{
		var g = Off(); var l = g.AddComponent<Light>(); g.AddComponent<ParticleSystem>(); var pr = g.AddComponent<ParticleSystemRenderer>(); var u = g.AddComponent<UITexture>();
		var a = g.AddComponent<OnEnableSetLightIntensity>(); a.intensity = 3;
		var b = g.AddComponent<OnEnableActivateParticleSystemRenderer>();
		var c = g.AddComponent<OnEnableSetUITexture>(); c.texture = new Texture();
		g.SetActive(true);
		// All three components apply during activation and switch themselves off; with activate
		// unset, the particle renderer stays off.
		Eq((3f, false, c.texture), (l.intensity, pr.enabled || a.enabled || b.enabled || c.enabled, u.mainTexture));
		// Re-enabling reapplies them: intensity goes back to 3, and with activate now true the
		// renderer turns on.
		l.intensity = 1; b.activate = true; a.enabled = b.enabled = true;
		Eq(3, l.intensity); Assert.True(pr.enabled);
	}

	[Fact]
	public void WidgetSizeAtOnceOrAnimated()
	{
		var g = Off(); var w = g.AddComponent<UIWidget>(); var h = Off(); var v = h.AddComponent<UIWidget>();
		var a = On<OnEnableSetWidgetSize>(g, c => c.widgetSize = new Vector2(120.9f, 50.2f));
		var b = On<OnEnableSetWidgetSize>(h, c => { c.widgetSize = new Vector2(200, 300); c.animateSize = true; c.delay = .5f; c.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); });
		// An instant size is truncated to whole units, so 120.9 by 50.2 becomes 120 by 50.
		Eq((120, 50, false), (w.width, w.height, a.enabled));
		// Through the 0.5 s delay the widget keeps 100 by 100. Frames 3 to 6 then follow the
		// one-second curve to 200 by 300, halfway at frame 4.
		Run(2); Eq((100, 100), (v.width, v.height));
		Run(2); Eq((150, 200, true), (v.width, v.height, b.enabled));
		Run(2); Eq((200, 300, false), (v.width, v.height, b.enabled));
	}

	[Fact]
	public void ShakeKeepsConstrainedAxes()
	{
		var g = Off(); g.transform.position = V(1, 2, 3);
		var a = On<OnEnableShake>(g, c => { c.duration = 1; c.tweenPosition = c.tweenRotation = c.tweenScale = c.constrainYPosition = true; });
		Run(2); var p = g.transform.position;
		// With constrainYPosition, y stays at 2 while x and z shake, and rotation and scale move
		// as well.
		Assert.True(p.y == 2 && p.x != 1 && p.z != 3 && g.transform.eulerAngles.magnitude > 0 && g.transform.localScale != Vector3.one);
		// After the 1 s shake the position is back at (1, 2, 3), within Near's tolerance.
		Run(2); Near(V(1, 2, 3), g.transform.position); Assert.False(a.enabled);
	}

	[Fact]
	public void ChangeScaleFromStartOrPrefabScale()
	{
		var g = Off(); var h = Off(); h.transform.localScale = V(2, 2, 2);
		Action<OnEnableChangeScale> set = c => { c.startScale = Vector3.zero; c.endScale = V(4, 4, 4); c.scaleTime = 1; c.scaleEase = EaseType.Linear; };
		var a = On(g, set);
		var b = On<OnEnableChangeScale>(h, c => { set(c); c.startFromPrefabScale = true; });
		// Activation snaps the scale to startScale at once.
		Eq(Vector3.zero, g.transform.localScale);
		// After 2 frames the 1 s tween is half done: 0 to 4 gives 2, and starting from the prefab
		// scale 2 it gives 3.
		Run(2); Near(V(2, 2, 2), g.transform.localScale); Near(V(3, 3, 3), h.transform.localScale);
		Run(2); Near(V(4, 4, 4), g.transform.localScale); Near(V(4, 4, 4), h.transform.localScale);
		Assert.False(a.enabled || b.enabled);
		// Re-enabling snaps h back to the scale it had before its first tween, 2, not to
		// startScale.
		b.enabled = true; Near(V(2, 2, 2), h.transform.localScale);
	}

	[Fact]
	public void RandomRotationLocalOrWorld()
	{
		var p = new GameObject("p"); p.transform.rotation = Quaternion.Euler(V(0, 90, 0));
		var g = Off(); var h = Off(); g.transform.parent = h.transform.parent = p.transform;
		var rots = new List<Vector3> { V(0, 30, 0), V(45, 0, 0) };
		// Because the parent is turned 90 degrees about y, world and local rotations differ. Pick
		// compares the forward vector of each listed rotation with the given one and returns -1
		// when none matches.
		int Pick(Quaternion q) => rots.FindIndex(r => ((Quaternion.Euler(r) * Vector3.forward) - q * Vector3.forward).magnitude < 1e-3f);
		On<OnEnableRandomRotation>(g, c => { c.m_isLocal = true; c.m_rotations = rots; });
		On<OnEnableRandomRotation>(h, c => c.m_rotations = rots);
		Assert.NotEqual(-1, Pick(h.transform.rotation));
		var seen = new HashSet<int>();
		// Each reactivation gives g one listed rotation as its local rotation; over eight tries
		// both indices are expected to appear.
		for (int i = 0; i < 8; i++) { g.SetActive(false); g.SetActive(true); seen.Add(Pick(g.transform.localRotation)); }
		Assert.True(seen.SetEquals(new[] { 0, 1 }));
	}

	[Fact]
	public void RotateWithDelayWaitsThenSpins()
	{
		var g = Off(); On<OnEnableRotateWithDelay>(g, c => { c.m_randomDelay = false; c.m_delayMin = 5; c.m_delayMax = .5f; c.m_rotationAxes = Vector3.up; c.m_rotationSpeed = 90; });
		// Without a random delay, the wait is m_delayMax (0.5 s, or 2 frames), not m_delayMin (5
		// s), so forward has not moved yet.
		Run(2); Near(Vector3.forward, Fwd(g));
		// The next 4 frames at 90 degrees per second turn forward from +z to +x.
		Run(4); Near(V(1, 0, 0), Fwd(g));
	}

	[Fact]
	public void ConstantRotateInWorldSpace()
	{
		var g = Off(); g.transform.rotation = Quaternion.Euler(V(0, 0, 90));
		On<ConstantRotate>(g, c => { c.rotation = c.rotationMax = V(0, 90, 0); c.space = Space.World; });
		// The object starts tilted 90 degrees about z, which leaves forward at +z. Turning 90
		// degrees about world y over 4 frames points forward to +x; turning about the tilted local
		// up, which is -x, would give +y instead.
		Run(4); Near(V(1, 0, 0), Fwd(g));
	}

	[Fact]
	public void SetTimeScaleRestoresOnlyWhenAsked()
	{
		var g = Off(); var a = On<OnEnableSetTimeScale>(g, c => { c.m_newTimeScale = .5f; c.m_restorePreviousOnDisable = true; });
		Eq(.5f, Time.timeScale);
		// Deactivating with m_restorePreviousOnDisable puts back the 1 that was current before
		// enable.
		g.SetActive(false); Eq(1, Time.timeScale);
		a.m_restorePreviousOnDisable = false; g.SetActive(true); g.SetActive(false); Eq(.5f, Time.timeScale);
	}

	[Fact]
	public void CreateObjectAsChildWhenAsked()
	{
		var fx = GameObject.Prefab("fx"); fx.AddComponent<Light>();
		var g = Off(); g.transform.position = V(1, 2, 3); var h = Off(); h.transform.position = V(4, 5, 6);
		var a = On<OnEnableCreateObject>(g, c => c.objectToCreate = fx);
		On<OnEnableCreateObject>(h, c => { c.objectToCreate = fx; c.onCreationSetChildOfThisObject = true; });
		// The prefab itself is not found, so the two lights are the created ones: g's sits at g's
		// position with no parent, and h's is h's child.
		var l = UnityEngine.Object.FindObjectsOfType<Light>();
		Eq((2, false), (l.Length, a.enabled));
		Near(V(1, 2, 3), l[0].transform.position); Assert.Null(l[0].transform.parent);
		Near(V(4, 5, 6), l[1].transform.position); Assert.Same(h.transform, l[1].transform.parent);
	}

	[Fact]
	public void DestroyComponentOrObjectAfterDelay()
	{
		var fx = GameObject.Prefab("fx"); fx.AddComponent<Projector>();
		var g = Off(); g.transform.rotation = Quaternion.Euler(V(0, 90, 0)); var l = g.AddComponent<Light>(); var h = Off(); h.AddComponent<Light>();
		Action<OnEnableDestroy> set = c => { c.componentToDestroy = c.GetComponent<Light>(); c.delay = .5f; c.spawnEffectOnDeath = true; c.objToSpawn = fx; };
		On(g, set); On<OnEnableDestroy>(h, c => { set(c); c.destroyGameObject = true; c.isOrientingOnSpawner = false; });
		var e = UnityEngine.Object.FindObjectsOfType<Projector>();
		// Both components spawn their effects at enable. g's effect faces along g's turned
		// forward; h's keeps the default forward because isOrientingOnSpawner is off.
		Eq(2, e.Length); Near(Fwd(g), Fwd(e[0].gameObject)); Near(Vector3.forward, Fwd(e[1].gameObject));
		// After frame 1 of the 0.5 s delay both targets still exist; after frame 2 the light
		// component and the whole object h are gone, while g remains.
		Run(1); Assert.True(l != null && h != null);
		Run(1); Assert.True(l == null && h == null && g != null);
	}

	[Fact]
	public void CallEventOnEnableAndForceCall()
	{
		int n = 0; var g = Off();
		var a = On<OnEnableCallEvent>(g, c => c.unityEvent.AddListener(() => n++));
		// The event fires once at enable, and the component then disables itself.
		Eq((1, false), (n, a.enabled));
		// ForceCallEvent fires the event even while the component is disabled.
		a.ForceCallEvent(); Eq(2, n);
		// Enabling the component and then reactivating the object fires the event only once more.
		g.SetActive(false); a.enabled = true; g.SetActive(true); Eq(3, n);
	}

	[Fact]
	public void HitGroundActivatesOnListedTag()
	{
		int n = 0;
		void Ground(string tag, Vector3 p, bool trig) { var o = new GameObject(tag) { tag = tag }; o.transform.position = p; o.AddComponent<SphereCollider>().isTrigger = trig; }
		OnEnableOnHitGroundActivateScript Faller(Vector3 p)
		{
			// Gravity is off so the faller stays put. Each ground is placed half a unit away,
			// inside the 1 unit that two 0.5 radii allow, so the pair touches.
			var g = Off(); g.transform.position = p; g.AddComponent<SphereCollider>(); g.AddComponent<Rigidbody>().useGravity = false;
			// The event component starts disabled, so it fires only when the script activates it.
			var e = g.AddComponent<OnEnableCallEvent>(); e.enabled = false; e.unityEvent.AddListener(() => n++);
			return On<OnEnableOnHitGroundActivateScript>(g, c => { c.scriptToActivate = e; c.tags.Add("Ground"); });
		}
		var a = Faller(Vector3.zero); var b = Faller(V(9, 0, 0));
		Ground("Wall", V(0, .5f, 0), false);
		// The Wall touches a in frame 1, but its tag is not listed, so nothing fires and the
		// script stays enabled.
		Run(1); Eq((0, true), (n, a.enabled));
		Ground("Ground", V(0, -.5f, 0), false);
		Run(1); Eq((1, false), (n, a.enabled));
		Ground("Ground", V(9, -.5f, 0), true);
		// A trigger ground counts as well.
		Run(1); Eq((2, false), (n, b.enabled));
	}

	[Fact]
	public void StartAnimationLegacyPlayAndLoop()
	{
		var clip = new AnimationClip("run", 10); var g = Off(); var an = Anim(g, clip); var s = an["run"];
		var a = On<OnEnableStartAnimation>(g, c => { c.animationComponent = an; c.animationClip = clip; c.animationLayer = 2; c.animationSpeed = 2; c.isInLoop = true; });
		// At enable, the state gets the configured layer and speed.
		Assert.True(s.enabled && a.enabled); Eq((2, 2f), (s.layer, s.speed));
		// Disabling the component stops the state.
		a.enabled = false; Assert.False(s.enabled);
		// One 0.25 s frame at speed 2 puts the state time at 0.5, and re-enabling keeps that time.
		an.Play("run"); Run(1); a.enabled = true; Eq(.5f, s.time);
	}

	[Fact]
	public void StartAnimationCrossFadeAfterDelay()
	{
		var clip = new AnimationClip("run", 10); var g = Off(); var an = Anim(g, clip);
		var a = On<OnEnableStartAnimation>(g, c => { c.animationComponent = an; c.animationClip = clip; c.animationSpeed = 2; c.isCrossFading = true; c.delay = .5f; });
		Run(1); Eq((false, true), (an.IsPlaying("run"), a.enabled));
		// Frame 2 ends the 0.5 s delay. The cross-faded state runs at speed 1, not the configured
		// 2.
		Run(1); Eq((true, 1f, false), (an.IsPlaying("run"), an["run"].speed, a.enabled));
	}

	[Fact]
	public void StartAnimationMecanimLayers()
	{
		var g = Off(); var an = g.AddComponent<Animator>();
		var a = On<OnEnableStartAnimation>(g, c => { c.animationType = OnEnableStartAnimation.AnimationType.Mecanim; c.animatorComponent = an; c.animationClip = new AnimationClip("hit", 1); c.animatorLayer = 1; });
		// Layer 1 plays the clip and layer 0 does not.
		Assert.True(an.GetCurrentAnimatorStateInfo(1).IsName("hit")); Assert.False(an.GetCurrentAnimatorStateInfo(0).IsName("hit") || a.enabled);
		// An animatorLayer of -1 plays the clip on layer 0.
		a.animatorLayer = -1; a.enabled = true;
		Assert.True(an.GetCurrentAnimatorStateInfo(0).IsName("hit"));
	}

	[Fact]
	public void SetAnimationNormalizedTime()
	{
		var clip = new AnimationClip("run", 2); var g = Off(); var an = Anim(g, clip);
		var a = On<OnEnableSetAnimationNormalizedTime>(g, c => { c.animationComponent = an; c.clipToPlay = clip; c.normalizedTime = .5f; });
		// Half of the 2 s clip puts its time at 1.
		Eq((true, 1f, false), (an.IsPlaying("run"), an["run"].time, a.enabled));
	}

	[Fact]
	public void AnimateWithDelayRandomDelays()
	{
		var clip = new AnimationClip("idle", 10); var g = Off(); var x = Anim(g, clip); var y = Anim(new GameObject("y"), clip);
		On<OnEnableAnimateWithDelay>(g, c => { c.m_delayMin = .5f; c.m_animations = new List<Animation> { x, y }; });
		// Frame 1 is inside the 0.5 s minimum delay; by frame 4 both animations play, including
		// the one on another object.
		Run(1); Assert.False(x.IsPlaying("idle") || y.IsPlaying("idle"));
		Run(3); Assert.True(x.IsPlaying("idle") && y.IsPlaying("idle"));
	}

	static Pillar MakePillar(out Material m)
	{
		var g = Off(); g.transform.position = V(1, 0, 2); var glow = new GameObject("glow"); glow.transform.parent = g.transform;
		var asset = new Material("glow"); asset.SetFloat("_Cutoff", .6f); asset.SetColor("_Color", new Color(1, 1, 1, 0));
		var fx = GameObject.Prefab("fx"); fx.AddComponent<Light>();
		var p = On<Pillar>(g, c => { c.glowScale = glow.transform; c.glowMeshRenderer = glow.AddComponent<MeshRenderer>(); c.glowMeshRenderer.sharedMaterial = asset; c.onSoulCollectedCutoutValue = .1f; c.onFaithStep1VFXPrefab = c.onFaithStep2VFXPrefab = fx; });
		// m is taken from renderer.material after activation, and it is the material the checks
		// below follow.
		m = p.glowMeshRenderer.material; return p;
	}

	[Fact]
	public void PillarCutoffAndFaithGlow()
	{
		var p = MakePillar(out var m); var ch = Off().AddComponent<CharacterBehaviour>(); p.characterAssociated = ch;
		// After one frame, Pillar has registered itself with the character, and the cutoff is
		// still the asset's 0.6.
		Run(1); Assert.Same(p, ch.pillarAssociated); Eq(.6f, m.GetFloat("_Cutoff"));
		// A soul drops the cutoff to 0.1, so one frame later it reads 0.15 on its way back; after
		// 200 frames it is 0.6 again.
		p.OnSoulGained(); Run(1); Assert.Equal(.15f, m.GetFloat("_Cutoff"), 5);
		Run(200); Assert.Equal(.6f, m.GetFloat("_Cutoff"), 4);
		// Faith sets the glow's y scale, clamped to 0 to 1, while x and z stay at 1.
		p.OnFaithUpdated(.3f); Near(V(1, .3f, 1), p.glowScale.localScale);
		p.OnFaithUpdated(1.5f); Near(V(1, 1, 1), p.glowScale.localScale);
		p.OnFaithUpdated(-1); Near(V(1, 0, 1), p.glowScale.localScale);
	}

	[Fact]
	public void PillarJoinLeaveAndSteps()
	{
		var p = MakePillar(out var m); p.OnPlayerJoined();
		// Joining raises alpha from 0 to 1 over two frames, reading 0.75 after the first; leaving
		// brings it back to 0 in two frames.
		Run(1); Assert.Equal(.75f, m.GetColor("_Color").a, 4);
		Run(1); Eq(1, m.GetColor("_Color").a);
		p.OnPlayerLeft(); Run(2); Eq(0, m.GetColor("_Color").a);
		p.OnFaithStep1Completed(); p.OnFaithStep2Completed();
		// Each completed step spawns the effect prefab, and the second light stands at the
		// pillar's position (1, 0, 2).
		var l = UnityEngine.Object.FindObjectsOfType<Light>();
		Eq(2, l.Length); Near(V(1, 0, 2), l[1].transform.position);
	}
}
