/*
 * Exercises the small scene components by building bare GameObjects, attaching one component and
 * then driving frames and time through Host before checking transforms, activity, audio and
 * textures. Each test builds its own objects. The one shared state touched is the static
 * Localization.language, which the constructor and Dispose pin to English so a test's language
 * switch cannot leak into the next. The localization test also writes image files under the
 * Resources folder and removes them again in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The small scene components, each on the objects it sits on in a scene.
/// </summary>
public class ComponentTests : GameTest
{
	public ComponentTests()
	{
		Localization.language = "English";
	}

	public override void Dispose()
	{
		// xUnit calls Dispose after every test, so this reset also undoes the Japanese switch when
		// an assertion throws partway through.
		Localization.language = "English";
		base.Dispose();
	}

	[Fact]
	public void CameraShakeShakesAroundItsRestPositionAndReturnsToIt()
	{
		Vector3 rest = new Vector3(1f, 2f, 3f);
		GameObject cam = new GameObject("camera");
		cam.transform.localPosition = rest;
		CameraShake shake = cam.AddComponent<CameraShake>();
		Host.Frame();

		shake.PlayCameraShake();
		Host.Frame();
		Vector3 offset = cam.transform.localPosition - rest;
		Assert.NotEqual(rest, cam.transform.localPosition);
		// The bound is per axis, so a diagonal offset may reach about 1.73 units overall, the
		// square root of 3.
		Assert.True(Math.Abs(offset.x) <= 1f && Math.Abs(offset.y) <= 1f && Math.Abs(offset.z) <= 1f);

		// A second shake before the first ends starts from the rest position, and the end returns to it.
		Host.Advance(1f);
		shake.PlayCameraShake();
		// The shake is still running 1.5 s after the restart and has ended exactly at rest by 2.1
		// s, so the second shake's length falls between those two times.
		Host.Advance(1.5f);
		Assert.NotEqual(rest, cam.transform.localPosition);
		Host.Advance(0.6f);
		Assert.Equal(rest, cam.transform.localPosition);
	}

	[Fact]
	public void ParticleControlAddsEachPrefabUnderItsParentAtLocalZero()
	{
		GameObject parent = new GameObject("particles");
		ParticleControl control = new GameObject("control").AddComponent<ParticleControl>();
		control.parent = parent;
		control.prefab = new[] { Host.CreatePrefab("sparkle"), Host.CreatePrefab("smoke") };
		// Moving the first prefab off zero shows that each clone's local position is set to zero
		// rather than copied from the prefab.
		control.prefab[0].transform.localPosition = new Vector3(5f, 5f, 5f);

		control.AddParticle();

		// Clones keep the order of the prefab array and carry Unity's "(Clone)" suffix.
		Assert.Equal(new[] { "sparkle(Clone)", "smoke(Clone)" },
			Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).name));
		Assert.Equal(Vector3.zero, parent.transform.GetChild(0).localPosition);
	}

	[Fact]
	public void AudioControlPlaysTheSoundAgainWhileItStillPlays()
	{
		// The AudioController exists before any play call, and the static IsPlaying checks below
		// query it.
		new GameObject("AudioController").AddComponent<AudioController>();
		AudioControl audio = new GameObject("audio").AddComponent<AudioControl>();

		audio.PlayAudio("effect_button");
		Assert.True(AudioController.IsPlaying("effect_button"));
		// The placeholder clip lasts a second: the overlapping play starts it anew.
		Host.Advance(0.6f);
		audio.PlayAudio("effect_button");
		// The two advances total 1.2 s, beyond the first play's end, so the clip is still playing
		// only because of the restart at 0.6 s.
		Host.Advance(0.6f);
		Assert.True(AudioController.IsPlaying("effect_button"));
	}

	[Fact]
	public void ActiveGameObjectSwitchesItsTargetOrItself()
	{
		GameObject self = new GameObject("self");
		ActiveGameObject toggle = self.AddComponent<ActiveGameObject>();
		toggle.SetInactive();
		Assert.False(self.activeSelf);
		toggle.SetActive();
		Assert.True(self.activeSelf);

		GameObject target = new GameObject("target");
		// While go is unset the toggle switches its own object; once go is assigned, later calls
		// switch the target and leave the toggle's own object as it was.
		toggle.go = target;
		toggle.SetInactive();
		Assert.False(target.activeSelf);
		Assert.True(self.activeSelf);
	}

	/// <summary>
	/// Worked through with the language fixed to English: the English rows match the ignored
	/// language, so active true is shown as hidden and false as shown; the Japanese rows do not
	/// match and show active exactly as set.
	/// </summary>
	[Theory]
	[InlineData("English", true, false)]
	[InlineData("English", false, true)]
	[InlineData("Japanese", true, true)]
	[InlineData("Japanese", false, false)]
	public void LocalizeGameObjShowsItsChosenStateFlippedForTheIgnoredLanguage(string ignoreLanguage, bool active, bool shown)
	{
		GameObject go = new GameObject("localized");
		LocalizeGameObj localize = go.AddComponent<LocalizeGameObj>();
		localize.ignoreLanguage = ignoreLanguage;
		localize.active = active;
		// One frame lets the component apply its state before the check.
		Host.Frame();
		Assert.Equal(shown, go.activeSelf);
	}

	[Fact]
	public void Sp2dLocalizeSwapsTexturesAndSpritesForTheLanguagesImage()
	{
		// Two images of the same name told apart by their width: 1 in English, 2 in Japanese.
		string root = Path.Combine(Application.dataPath, "Resources", "localization");
		string english = Path.Combine(root, "English", "test_banner.png");
		string japanese = Path.Combine(root, "Japanese", "test_banner.png");
		// This is recorded before CreateDirectory so that cleanup deletes the Japanese folder only
		// when this test made it.
		bool madeJapanese = !Directory.Exists(Path.GetDirectoryName(japanese));
		Directory.CreateDirectory(Path.GetDirectoryName(japanese));
		File.WriteAllBytes(english, Png(1));
		File.WriteAllBytes(japanese, Png(2));
		try
		{
			GameObject texture = new GameObject("texture");
			texture.AddComponent<UITexture>().mainTexture = Resources.Load<Texture>("localization/English/test_banner");
			texture.AddComponent<Sp2dLocalize>();
			GameObject button = new GameObject("button");
			UI2DSprite sprite = button.AddComponent<UI2DSprite>();
			sprite.sprite2D = Resources.Load<Sprite>("localization/English/test_banner");
			UIButton uiButton = button.AddComponent<UIButton>();
			button.AddComponent<Sp2dLocalize>();
			// Both components start on the English asset; after the language switch and one frame
			// each must hold the Japanese one, told apart by width 2.
			Localization.language = "Japanese";

			Host.Frame();

			Assert.Equal(2, texture.GetComponent<UITexture>().mainTexture.width);
			Assert.Equal(2, sprite.sprite2D.texture.width);
			// The UIButton on the same object must end up with the swapped sprite as its normal
			// sprite.
			Assert.Same(sprite.sprite2D, uiButton.normalSprite2D);
		}
		finally
		{
			File.Delete(english);
			File.Delete(japanese);
			if (madeJapanese) Directory.Delete(Path.GetDirectoryName(japanese));
		}
	}

	/// <summary>
	/// Builds a 24-byte buffer whose byte 19 takes the width argument; the byte cast keeps only the
	/// low eight bits, so widths above 255 would wrap.
	/// </summary>
	static byte[] Png(int width)
	{
		byte[] png = new byte[24];
		png[0] = 0x89; png[1] = (byte)'P'; png[12] = (byte)'I'; png[13] = (byte)'H';
		png[19] = (byte)width;
		png[23] = 1;
		return png;
	}

	[Fact]
	public void ResetToBeginningComponentsReplayTheirTweensOnEachEnable()
	{
		GameObject one = new GameObject("one");
		// Both objects start inactive so that the reset components are attached before the first
		// enable and react to it.
		one.SetActive(false);
		TweenPosition move = one.AddComponent<TweenPosition>();
		move.to = new Vector3(100f, 0f, 0f);
		move.duration = 0.1f;
		one.AddComponent<ResetToBeginningComponent>();

		GameObject all = new GameObject("all");
		all.SetActive(false);
		TweenPosition allMove = all.AddComponent<TweenPosition>();
		allMove.to = new Vector3(50f, 0f, 0f);
		allMove.duration = 0.1f;
		all.AddComponent<UILabel>();
		TweenAlpha fade = all.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 0.1f;
		all.AddComponent<ResetToBeginningComponents>();

		one.SetActive(true);
		all.SetActive(true);
		// 0.2 s is twice each 0.1 s duration, so every tween has finished, and the finished
		// position tween has disabled itself.
		Host.Advance(0.2f);
		Assert.Equal(100f, one.transform.localPosition.x);
		Assert.False(move.enabled);
		Assert.Equal(1f, all.GetComponent<UILabel>().alpha);

		// Turning each object off and on again is the trigger: the objects jump back to their
		// tweens' start values and the tweens are enabled again before any time passes.
		one.SetActive(false);
		one.SetActive(true);
		all.SetActive(false);
		all.SetActive(true);
		Assert.Equal(0f, one.transform.localPosition.x);
		Assert.True(move.enabled);
		Assert.Equal(0f, all.transform.localPosition.x);
		// Alpha 0 comes from fade.from, which shows the alpha tween on the label was reset
		// together with the position tween.
		Assert.Equal(0f, all.GetComponent<UILabel>().alpha);
		Assert.True(allMove.enabled && fade.enabled);
		Host.Advance(0.2f);
		Assert.Equal(100f, one.transform.localPosition.x);
		// After another 0.2 s both runs have reached their ends again, 100 and 50, so the replay
		// runs the full tween.
		Assert.Equal(50f, all.transform.localPosition.x);
	}
}
