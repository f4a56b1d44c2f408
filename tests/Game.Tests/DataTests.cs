/*
 * Checks the data the game loads at start. The first test covers all levels and every path file
 * they name; the second has the test server answering the settings request and checks that the
 * answer lands in myUser; the third has no server and checks that the settings request fails into
 * its logged error branch, changes nothing and throws nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cylevex.MiniJSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataTests
	{
		[Fact]
		public void StartLoadsAllLevelsAndTheirPaths()
		{
			// The statics are cleared first, so the asserts show that Start loaded them again
			// rather than finding them left by an earlier test.
			MetaData.allLevels = null;
			MetaData.allLevelsData = null;
			TestGame.Start();
			Assert.Equal(1040, MetaData.allLevels.Length);
			Assert.Equal(1040, MetaData.allLevelsData.Length);
			Assert.All(MetaData.allLevels, l => Assert.Equal(4, l.scoreStars.Length));
			Assert.All(MetaData.allLevelsData, l => Assert.True(l.numberOfBalls > 0 && l.typeOfballs.Length > 0));

			// each path a level names, through the level's own path reader
			GameObject go = new GameObject("MetaData");
			go.SetActive(false);
			MetaData metaData = go.AddComponent<MetaData>();
			// GetPathCordinatesArray is private, so it is found by reflection and called on a real
			// MetaData component, just as the level uses it.
			MethodInfo read = typeof(MetaData).GetMethod("GetPathCordinatesArray", BindingFlags.NonPublic | BindingFlags.Instance);
			// Distinct makes each path file load once, even when many levels share it.
			foreach (int path in MetaData.allLevelsData.Select(l => l.pathsNumbers).Distinct())
			{
				List<object> paths = (List<object>)Json.Deserialize(Resources.Load<TextAsset>("PathsJSON/path" + path).ToString());
				for (int i = 0; i < paths.Count; i++)
					Assert.NotEmpty((float[][])read.Invoke(metaData, new object[] { paths[i], i }));
			}
		}

		[Fact]
		public void ServerSettingsAndEventsReachTheGame()
		{
			// These are reset so that each assert below can only pass on values written from this
			// run's server answer.
			myUser.superSaleCheckTimer = DateTime.MinValue;
			myUser.userSpecialOffer = default(SuperSale);
			myUser.twoHoursFlagFromDBWebService = 0;
			Host.GameHost host = TestGame.Start(server: TestServer.Url);
			host.Execute("call privacyPolicyPopup BtnAccept");
			host.Wait(3f);
			Assert.Equal(1, myUser.twoHoursFlagFromDBWebService);
			Assert.Equal(30, myUser.userSpecialOffer.productGolds);
			Assert.Equal(new[] { 5, 10, 15 }, myUser.userSpecialOffer.getShowOnLevels());
			Assert.True(myUser.superSaleCheckTimer > DateTime.Now);
		}

		[Fact]
		public void WithoutServerTheSettingsRequestTakesItsErrorBranch()
		{
			myUser.twoHoursFlagFromDBWebService = 0;
			Host.GameHost host = TestGame.Start();
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// The debug flag turns on the game's log line for the failed request, and the console
			// is redirected to capture it; finally puts both back even if the call throws, so
			// later tests keep the real console.
			CylevexDebug.isCylevexDebugActive = true;
			Console.SetOut(output);
			try
			{
				SingletoneDBWebService.Instance.GetSettingsAll();
				host.Wait(1f);
			}
			finally
			{
				Console.SetOut(console);
				CylevexDebug.isCylevexDebugActive = false;
			}
			Assert.Contains("www error SettingsGetAll", output.ToString());
			// The value is still the 0 set above, so the error branch wrote no setting.
			Assert.Equal(0, myUser.twoHoursFlagFromDBWebService);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
