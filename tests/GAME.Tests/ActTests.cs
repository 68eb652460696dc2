/*
 * Drives the stage handlers without ActMain. Each helper sets this frame's held and newly pressed
 * keys through Keys and then calls a handler directly, so a test decides exactly which call sees a
 * fresh press. Each test starts from ActInit on the shipped map and forces states and counters
 * through GameTest's reflection.
 */
using System;
using System.Linq;
using DxLibDLL;
using Xunit;

namespace cast_a_net
{
	public class ActTests : GameTest
	{
		/// <summary>
		/// These copy the game's values and the default key bindings that GameTest loads; they must
		/// change if either does.
		/// </summary>
		const int 決定 = DX.PAD_INPUT_1;
		const int 投擲 = DX.PAD_INPUT_4;
		const int ポーズ = DX.PAD_INPUT_7;
		const int I状態＿イベント = 1;
		const int I状態＿プレイ = 2;
		const int I状態＿ポーズ = 3;
		const int I状態＿ゲームクリア = 4;
		const int I状態＿ゲームオーバー = 9;
		const int I結果＿継続 = -2;

		static int State
		{
			get { return Get<int>("iゲーム状態"); }
		}

		static string[] Text
		{
			get { return Get<string[]>("sテキストバッファ"); }
		}

		// ゲームスタート on the built-in map.
		static void Start()
		{
			Assert.Equal(0, Call("ActInit"));
		}

		/// <summary>
		/// Keys compares against the previous call's keys, so a key held across several frames
		/// counts as a new press only on the first.
		/// </summary>
		static void Play(int keys, int frames)
		{
			for(int i = 0; i < frames; i++)
			{
				Keys(keys);
				GAME.Play_Act();
			}
		}

		// Steps the conversation until it waits at ▼ or ends.
		static void TypeOut()
		{
			Keys(0);
			for(int i = 0; i < 1000 && !Get<bool>("bキーウェイトフラグ") && State == I状態＿イベント; i++)
			{
				GAME.Event_Act();
			}
		}

		static void Answer()
		{
			// This call only clears the wait flag and returns; TypeOut then types the next page
			// with no key held.
			Keys(決定);
			GAME.Event_Act();
			TypeOut();
		}

		// The decide key does nothing for these frames, and after them gives the result.
		static void WaitThenDecide(Func<int> act, int frames, int result)
		{
			// The edge set here stays set through every waiting call, showing that a held press is
			// ignored. Keys(0) followed by Keys(決定) then makes a fresh edge for the last call.
			Keys(決定);
			for(int i = 0; i < frames; i++)
			{
				Assert.Equal(I結果＿継続, act());
			}
			Keys(0);
			Keys(決定);
			Assert.Equal(result, act());
		}

		[Fact]
		public void TheStartConversationTypesOutWaitsForTheDecideKeyAndLeadsToPlay()
		{
			Start();
			TypeOut();
			Assert.Equal(new[] { "ここが伝説のサウンドジェムが眠るといわれる月の遺跡", "ですか……", "", "", "" }, Text);
			// With no fresh press, this call leaves the wait in place.
			GAME.Event_Act();
			Assert.True(Get<bool>("bキーウェイトフラグ"));
			Answer();
			Assert.Equal(GAME.IＧＨ表情＿動揺, Get<int>("iイベントＣタイプ"));
			Assert.Equal("しかし、遺跡にしては見慣れない材質ですね", Text[2]);
			Answer();
			Assert.Equal(GAME.IＧＨ表情＿得意, Get<int>("iイベントＣタイプ"));
			Assert.Equal(new[] { "青いブロックはネットがくっつかないみたいなので、気", "を付けないといけませんね", "", "", "" }, Text);
			Answer();
			Assert.Equal("それでは、探しに行きましょう", Text[0]);
			Assert.Equal(I状態＿イベント, State);
			Answer();
			Assert.Equal(I状態＿プレイ, State);
		}

		[Fact]
		public void TheShippedMapOpensAtTheStartPointAndThePlayerJumpsAndThrowsTheNet()
		{
			Start();
			int[,] map = GAME.iマップデータ;
			for(int y = 0; y < GAME.Iマップ高; y++)
			{
				Assert.Equal(2, map[y, 0]);
				Assert.Equal(2, map[y, 26]);
			}
			// The floor, with a pit against the right wall.
			Assert.All(Enumerable.Range(1, 22), x => Assert.Equal(1, map[179, x]));
			Assert.All(Enumerable.Range(23, 3), x => Assert.Equal(0, map[179, x]));
			Assert.Contains(GAME.IＢＬ＿ジェム５, map.Cast<int>());
			Assert.Equal(80, GAME.plプレイヤー.GetX());
			Assert.Equal(5664, GAME.plプレイヤー.GetY());
			Set("iゲーム状態", I状態＿プレイ);
			Play(0, 30);
			double dＹ = GAME.plプレイヤー.GetY();
			Play(決定, 10);
			Assert.True(GAME.plプレイヤー.GetY() < dＹ - 40);
			Play(0, 60);
			// A one-frame throw to the right ends in state 3, the state RuleTests reaches when the
			// net meets block 1.
			Play(投擲 | DX.PAD_INPUT_RIGHT, 1);
			Play(0, 30);
			Assert.Equal(3, GAME.neネット.GetState());
			// The top bar's clock: 59 seconds and 59 frames, then one minute.
			Set("i時間", 59);
			Set("i時間カウンタ", 59);
			Play(0, 1);
			Assert.Equal(1, Get<int>("i時間分"));
			Assert.Equal(0, Get<int>("i時間"));
		}

		[Fact]
		public void Gem3ShrinksTheNetFor600Frames()
		{
			Start();
			Set("iゲーム状態", I状態＿プレイ);
			Play(0, 30);
			// Puts gem 3 on the player's own 32-pixel cell, so it is collected within the next
			// frames.
			GAME.iマップデータ[(int)GAME.plプレイヤー.GetY() / 32, (int)GAME.plプレイヤー.GetX() / 32] = GAME.IＢＬ＿ジェム３;
			Play(0, 599);
			Assert.Equal(1, Get<int[]>("iジェム取得数")[GAME.Iジェム３]);
			Assert.Equal(GAME.DＮ減少係数, GAME.neネット.GetCoefficient());
			Play(0, 1);
			Assert.Equal(1.0, GAME.neネット.GetCoefficient());
		}

		[Fact]
		public void PauseStopsTheClockAndItsItemsGoBackToPlayOrToTheTitle()
		{
			Start();
			Set("iゲーム状態", I状態＿プレイ);
			Play(ポーズ, 1);
			Assert.Equal(I状態＿ポーズ, State);
			int i時間カウンタ = Get<int>("i時間カウンタ");
			Keys(0);
			Assert.Equal(I結果＿継続, GAME.Pause_Act());
			Assert.Equal(i時間カウンタ, Get<int>("i時間カウンタ"));
			Keys(決定);
			Assert.Equal(I結果＿継続, GAME.Pause_Act());
			Assert.Equal(I状態＿プレイ, State);
			Play(ポーズ, 1);
			Keys(DX.PAD_INPUT_DOWN);
			GAME.Pause_Act();
			Keys(決定);
			Assert.Equal(1, GAME.Pause_Act());
		}

		[Fact]
		public void ClearingScoresGemsAndTimeThenShowsTheResultAndGoesToTheTitle()
		{
			Start();
			Set("iゲーム状態", I状態＿プレイ);
			int[] iジェム取得数 = Get<int[]>("iジェム取得数");
			// Counts of 2, 1, 0, 0, 1 give scores of 2000, 2000, 0, 0, 5000; with the time score,
			// the total is 59900.
			iジェム取得数[0] = 2;
			iジェム取得数[1] = 1;
			iジェム取得数[4] = 1;
			Set("i時間分", 1);
			Set("i時間", 30);
			Set("bクリアフラグ", true);
			Play(0, 1);
			Assert.Equal(new[] { 2000, 2000, 0, 0, 5000 }, Get<int[]>("iジェム取得スコア"));
			// 1:30 and a frame leave 509 whole seconds under 10 minutes.
			Assert.Equal(50900, Get<int>("i時間スコア"));
			Assert.Equal(59900, Get<int>("iスコア"));
			TypeOut();
			Assert.StartsWith("やりました", Text[0]);
			Answer();
			Answer();
			Assert.Equal(I状態＿ゲームクリア, State);
			WaitThenDecide(GAME.Clear_Act, 480, 1);

			// From 10 minutes on the time scores nothing.
			Start();
			Set("iゲーム状態", I状態＿プレイ);
			Set("i時間分", 10);
			Set("bクリアフラグ", true);
			Play(0, 1);
			Assert.Equal(0, Get<int>("i時間スコア"));
		}

		[Fact]
		public void RunningRightIntoTheShippedPitIsGameOverAndItsItemsRetryOrGoToTheTitle()
		{
			Start();
			Set("iゲーム状態", I状態＿プレイ);
			// Running right for at most 600 frames must reach the pit past the end of the floor.
			for(int i = 0; i < 600 && State == I状態＿プレイ; i++)
			{
				Play(DX.PAD_INPUT_RIGHT, 1);
			}
			Assert.Equal(I状態＿ゲームオーバー, State);
			Assert.True(GAME.plプレイヤー.GetY() > GAME.Iマップ高 * GAME.Iチップサイズ);
			// The game-over wait is 60 frames; decide on item 0 then gives 2, retry.
			WaitThenDecide(GAME.Over_Act, 60, 2);
			Keys(DX.PAD_INPUT_DOWN);
			GAME.Over_Act();
			Keys(決定);
			Assert.Equal(1, GAME.Over_Act());
		}
	}
}
