/*
 * Drives the story scene and the sound manager, and checks the flags each one leaves in
 * PlayerPrefs: that the story was seen, and the saved volume and mute state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoryTests : GameTest
	{
		[Fact]
		public void TappingThroughTheLinesMarksTheStorySeenAndOpensHome()
		{
			Load("Story");
			Host.Seconds(4f);
			// Taps are capped at ten and stop once the scene leaves "Story", so a story that never
			// ends fails the Home assert instead of looping forever.
			for (int i = 0; i < 10 && Scene == "Story"; i++)
			{
				Tap("Overlay");
				Host.Seconds(3f);
			}
			Assert.Equal("Home", Scene);
			Assert.Equal(1, PlayerPrefs.GetInt("STORY"));
		}

		[Fact]
		public void SoundManagerPlaysTheAskedClipAndKeepsTheVolumeInPlayerPrefs()
		{
			SoundManager.PlayBGM(BGM.CHIME);
			var bgm = SoundManager.Instance.GetComponents<AudioSource>()[0];
			Assert.True(bgm.isPlaying);
			Assert.Equal("CHIME", bgm.clip.name);
			SoundManager.StopBGM();
			Assert.False(bgm.isPlaying);

			SoundManager.Instance.Volume.bgmVolume = 0.25f;
			SoundManager.Mute(true);
			Host.Quit();
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("bgm"));
			Assert.Equal(1, PlayerPrefs.GetInt("mute"));
		}
	}
}
