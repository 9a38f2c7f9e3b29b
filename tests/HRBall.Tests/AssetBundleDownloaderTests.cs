/*
 * Downloads one bundle from a local listener that answers every request with the same body, steps
 * the player loop until the downloader ends, and compares its state with the expected one for each
 * hash in the URL; a stored record, with its size and file contents, is expected only when the
 * state is Complete.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using Valvador.Resource;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// AssetBundleDownloader fetches bundles from 127.0.0.1 through HttpRequest, checks their MD5
	/// and keeps a record of each.
	/// </summary>
	[Collection("PlayerLoop")]
	public class AssetBundleDownloaderTests
	{
		[Theory]
		[InlineData("b6795cc259ee639f95f06c2c08691a5d", AssetBundleDownloader.States.Complete)]
		[InlineData("00000000000000000000000000000000", AssetBundleDownloader.States.Error)]
		public void DownloadStoresBundlesWhoseHashMatches(string md5, AssetBundleDownloader.States expected)
		{
			HttpListener listener;
			var url = DataSourceTests.Serve(200, "bundle-bytes", out listener);
			using (listener) {
				PlayerLoop.Reset();
				PlayerPrefs.DeleteAll();
				var downloader = AssetBundleDownloader.Instance;
				downloader.Download(new List<string> { url + "b-lobby-aos-" + md5 + ".unity3d" });
				// RunUntil returns quietly after 500 steps, so a download that never ends shows up
				// as a failed state check.
				DataSourceTests.RunUntil(() => downloader.IsEnd);

				Assert.Equal(expected, downloader.State);
				var stored = AssetBundleInfo.Load("lobby");
				Assert.Equal(expected == AssetBundleDownloader.States.Complete, stored != null);
				if (stored != null) {
					// 12 is the length of the served body "bundle-bytes".
					Assert.Equal(12L, stored.FileSize);
					Assert.Equal("bundle-bytes", File.ReadAllText(stored.FilePath));
				}
			}
		}
	}
}
