/*
 * Checks arena effects on a fight level: the camera follow, the victory particles, a swinging
 * sprite, the Sucatas summon, two audio coroutines and the pig influence map. Each test runs game
 * time and reads positions, volumes, sprite ids or map values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectTests : FightTest
{
	[Fact]
	public void CameraFollowsThePigOnXAndZAtHeight700WithinItsBounds()
	{
		Engine.Frame();
		pig.transform.position = new Vector3(200, 0, -150);
		Engine.Run(3f);
		Vector3 c = l.cam.transform.position;
		// After 3 s x and z only need to match to 0 decimal places, while the height must be
		// exactly 700.
		Assert.Equal(200f, c.x, 0);
		Assert.Equal(-150f, c.z, 0);
		Assert.Equal(700f, c.y);
		pig.transform.position = new Vector3(900, 0, 900);
		Engine.Run(3f);
		// Far outside its bounds the camera stops at x = 1024 - 640 = 384 and z = 664.
		Assert.Equal(new Vector3(1024 - 640, 700, 664), l.cam.transform.position);
	}

	[Fact]
	public void WinningEffectDropsInAndStartsItsParticlesAt08Seconds()
	{
		WinningEffect fx = l.AddWinningEffect();
		Engine.Frame();
		l.gm.StartCoroutine(l.gm.Victory());
		// Running to panelDelay + 0.78 s and then 0.04 s more places the particle start between
		// 0.78 and 0.82 s past the panel delay.
		Engine.Run(l.gm.panelDelay + 0.78f);
		Assert.True(l.gm.victoryPanel.activeSelf);
		Assert.False(fx.ps.isPlaying);
		Engine.Run(0.04f);
		Assert.True(fx.ps.isPlaying);
	}

	[Fact]
	public void YoyoSwingsItsSprite15UnitsTimesDirectionAndBack()
	{
		GameObject arrow = new GameObject("Arrow");
		arrow.transform.localPosition = new Vector3(10, 0, 0);
		arrow.AddComponent<tk2dSprite>();
		arrow.AddComponent<Yoyo>().direction = -1;
		Engine.Frame();
		// With direction -1 the sprite reaches 10 + 15 * -1 = -5 at about 0.74 s. It is back at 10
		// after another 0.75 s, both checked to one decimal place.
		Engine.Run(0.74f);
		Assert.Equal(-5f, arrow.transform.localPosition.x, 1);
		Engine.Run(0.75f);
		Assert.Equal(10f, arrow.transform.localPosition.x, 1);
	}

	[Fact]
	public void SucatasRumbleSwapsItsSpritesWithItsSoundWhichStopsAfterAWin()
	{
		l.gm.sucatasTime = 10;
		Engine.Frame();
		l.Tap(l.special);
		SucatasRumble r = GameObject.Find("Sucatas(Clone)").GetComponent<SucatasRumble>();
		HashSet<int> sprites = new HashSet<int>();
		HashSet<float> pitches = new HashSet<float>();
		// The lambda records sprite id and pitch every frame and never returns true, so it samples
		// for the whole 3 s.
		RunUntil(() => { sprites.Add(r.thisSprt.spriteId); pitches.Add(r.asrc.pitch); return false; }, 3f);
		Assert.Equal(2, sprites.Count);
		Assert.True(pitches.Count > 2);
		l.gm.StartCoroutine(l.gm.Victory());
		float pitch = r.asrc.pitch;
		sprites.Clear();
		// This run stops early if the pitch changes. The pitch matching afterwards shows it stayed
		// fixed for 3 s after the win while the sprites kept swapping.
		RunUntil(() => { sprites.Add(r.thisSprt.spriteId); return r.asrc.pitch != pitch; }, 3f);
		Assert.Equal(2, sprites.Count);
		Assert.Equal(pitch, r.asrc.pitch);
	}

	[Fact]
	public void PlayClipsCoroutineCallsOnCompleteWhenTheClipEnds()
	{
		AudioSource src = l.music.gameObject.AddComponent<AudioSource>();
		bool done = false;
		l.music.StartCoroutine(src.playClip(ArenaLevel.Sound("cheer", 1f), () => done = true));
		Engine.Run(0.96f);
		Assert.True(src.isPlaying);
		Assert.False(done);
		Engine.Run(0.1f);
		Assert.True(done);
	}

	[Fact]
	public void FadeOutFadesToSilenceByTheClipsEndThenRestoresTheVolumeAndClearsTheClip()
	{
		AudioSource src = l.music.gameObject.AddComponent<AudioSource>();
		src.volume = 0.8f;
		int faded = 0, done = 0;
		l.music.StartCoroutine(src.fadeOut(ArenaLevel.Sound("theme", 2f), 1f, () => faded++, () => done++));
		Engine.Run(0.96f);
		Assert.Equal(0, faded);
		Assert.Equal(0.8f, src.volume);
		// At 1.52 s the fade over the last second of a 2 s clip is 0.48 in. That fits a volume
		// near 0.8 * 0.52 = 0.42, checked as 0.4.
		Engine.Run(0.56f);
		Assert.Equal(1, faded);
		Assert.Equal(0.4f, src.volume, 1);
		Assert.Equal(0, done);
		Engine.Run(0.46f);
		Assert.True(src.volume < 0.05f);
		Engine.Run(0.1f);
		Assert.Equal(1, done);
		Assert.Equal(0.8f, src.volume);
		Assert.Null(src.clip);

		src.clip = ArenaLevel.Sound("busy", 1f);
		// A source that already holds a clip is left alone: nothing plays, the clip stays and
		// neither callback fires.
		l.music.StartCoroutine(src.fadeOut(ArenaLevel.Sound("theme", 2f), 1f, () => faded++, () => done++));
		Engine.Run(3f);
		Assert.False(src.isPlaying);
		Assert.Equal("busy", src.clip.name);
		Assert.Equal(new[] { 1, 1 }, new[] { faded, done });

		// A fade of no length cuts the clip off at its end.
		src.clip = null;
		l.music.StartCoroutine(src.fadeOut(ArenaLevel.Sound("blip", 0.5f), 0f, () => faded++, () => done++));
		Engine.Run(1f);
		Assert.Equal(new[] { 2, 2 }, new[] { faded, done });
		Assert.Null(src.clip);
		Assert.Equal(0.8f, src.volume);
	}

	[Fact]
	public void InfluenceLinksLeadFromAnEnemyRoundABlockerToThePigAndFallOffWithDistance()
	{
		// With two bombs left of the pig, the pig's cell (16, 16) holds 10, one cell over holds 9,
		// and two cells over holds 8.1 = 10 * 0.9 * 0.9. Cell (14, 16) is negative.
		l.Spawn(l.boneBomb, new Vector3(-96, 0, 32));
		l.Spawn(l.boneBomb, new Vector3(-224, 0, 32));
		Engine.Run(0.1f);
		InfluenceMap map = l.gm.PigMap;
		Assert.Equal(10f, map.GetValue(16, 16));
		Assert.Equal(9f, map.GetValue(17, 16), 3);
		Assert.Equal(8.1f, map.GetValue(16, 18), 3);
		Assert.True(map.GetValue(16, 26) < map.GetValue(16, 20));
		Assert.True(map.GetValue(14, 16) < 0f);
		Vector3 cell = new Vector3(12, 0, 16);
		List<Vector3> path = new List<Vector3>();
		// Follows _linkmax from (12, 16) for at most 10 steps. The walk must reach the pig's cell
		// in 5 steps or fewer without passing the negative cell.
		for (int i = 0; i < 10 && cell != new Vector3(16, 0, 16); i++)
		{
			cell = map._linkmax[(int)cell.x, (int)cell.z];
			path.Add(cell);
		}
		Assert.Equal(new Vector3(16, 0, 16), cell);
		Assert.DoesNotContain(new Vector3(14, 0, 16), path);
		Assert.True(path.Count <= 5);

		// One frame after the move the peak is on (21, 11) and the old cell has dropped below 7.
		pig.transform.position = new Vector3(330, 0, -300);
		Engine.Frame();
		Assert.Equal(10f, map.GetValue(21, 11));
		Assert.True(map.GetValue(16, 16) < 7f);
	}
}
