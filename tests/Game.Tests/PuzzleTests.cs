using System.Collections.Generic;
using System.IO;
using System.Linq;
using PuzzleGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PuzzleTests : GameTest
	{
		static PuzzleManager Manager { get { return Object.FindObjectOfType<PuzzleManager>(); } }
		static PuzzleController Ctrl { get { return (PuzzleController)typeof(PuzzleManager).GetField("PuzzleCtr", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Manager); } }

		/// <summary>The masters as Title and Home keep them, and PuzzlePreData filled as Quest does from GAME_START; then the scene up to the first enemy.</summary>
		static void Start(int[] init, int[] drop, params int[] enemies)
		{
			foreach (var api in new[] { Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST, Api.API.ENEMY_GET_LIST })
				DataManager.LoadJsonToData(api, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, Api.GetApiName(api).Trim('/') + ".json")));
			DataManager.Init();
			PlayerPrefs.SetInt("TUTORIAL_PUZZLE", 1);
			var pre = Resources.Load<PuzzlePreData>("Puzzle/Data/PuzzlePreData");
			pre.questId = 1001;
			pre.init = init;
			pre.drop = drop;
			pre.ralrilioID = 11;
			pre.enemies = enemies.ToList();
			pre.dropType = -1;
			SfmtRand.Seed(7);
			Load("Puzzle");
			Assert.True(Until(() => Manager.IsAcive && Manager.Enemy != null && Manager.CanTouchPuzzle));
		}

		[Fact]
		public void StartFillsTheBoardAndBringsTheFirstEnemy()
		{
			Start(new[] { 20, 20, 20, 20, 10, 10 }, new[] { 20, 20, 20, 20, 10, 10 }, 101, 102);
			Assert.Equal(101, Manager.Enemy.id);
		}
	}
}
