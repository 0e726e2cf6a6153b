/*
 * Runs TaskManager against a local server: a delayed action, an abort by type, a file download, a
 * form post and a background-thread task. The test steps until four completion callbacks arrive.
 * It also checks that ResourcesAssetLoader finishes at once for a Resources asset.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
	[Fact]
	public void RunsTasksAfterTheirDelaysAndAbortsThemByType()
	{
		using (var server = new LocalServer())
		{
			server.Files["/icon"] = new byte[] { 1, 2, 3 };
			var manager = TaskManager.Instance;
			var done = new List<ITask>();
			bool aborted = false, threadRan = false;
			float ranAt = 0;
			string reply = null;
			manager.AddTask(new RunActionTask(() => aborted = true), 0.5f);
			// Aborted before its 0.5 second delay runs out, so aborted stays false.
			manager.AbortAllTasksOfType(typeof(RunActionTask));
			manager.AddTask(new RunActionTask(() => ranAt = Time.unscaledTime), 1f, done.Add);
			Directory.CreateDirectory(DataPath);
			var loader = new WWWLoaderTask(server.Url + "icon", DataPath + "/icon");
			manager.AddTask(loader, 0, done.Add);
			var form = new WWWForm();
			form.AddField("user_id", "7 a");
			manager.AddTask(new WWWRequestTask(server.Url + "check", form, text => reply = text), 0, done.Add);
			manager.AddTask(new AsyncTask(() => threadRan = true), 0, done.Add);
			// The four callbacks are the delayed action, the loader, the request and the thread
			// task; the aborted task gives none.
			LocalServer.StepUntil(() => done.Count == 4);
			Assert.False(aborted);
			Assert.True(threadRan);
			// The one-second task runs within 0.04 s of its delay in unscaled time.
			Assert.InRange(ranAt, 1f, 1.04f);
			Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(DataPath + "/icon"));
			Assert.False(loader.IsError);
			Assert.StartsWith("user_id=", reply);
		}
	}

	[Fact]
	public void ResourcesAssetLoaderLoadsFromResources()
	{
		IAssetLoader loader = new ResourcesAssetLoader("Xml/GameMap");
		Assert.True(loader.IsDone);
		Assert.IsType<TextAsset>(loader.GetAsset());
		// Asking a TextAsset resource for a GameObject yields null.
		Assert.Null(loader.GetAsset(typeof(GameObject)));
	}
}
