/*
 * Serves fixed HTTP replies from a listener on a free loopback port and drives a DataSource
 * through them. Replies reach the data tree and the OnDataSync listeners, errors reach
 * OnHttpError, and RunUntil steps the player loop between checks. CreateDataSource, Serve and
 * RunUntil are shared with the other test classes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Valvador.Data;
using Valvador.Http;
using Xunit;

namespace HRBall.Tests
{
	/// <summary>
	/// DataSource's REST calls against a listener on 127.0.0.1, through HttpRequest and JsonMapper.
	/// </summary>
	[Collection("PlayerLoop")]
	public class DataSourceTests
	{
		public class Root
		{
			public Profile user;
		}

		public class Profile
		{
			public string name;
			public int level;
		}

		/// <summary>A DataSource root whose data type is typeName, set before it wakes as the scene file sets it.</summary>
		public static DataSource CreateDataSource(string typeName)
		{
			var go = new GameObject("DataSource");
			// The object stays inactive until typeName is written, so the DataSource wakes with
			// its type already set.
			go.SetActive(false);
			var source = go.AddComponent<DataSource>();
			typeof(DataSource).GetField("typeName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(source, typeName);
			go.SetActive(true);
			return source;
		}

		/// <summary>
		/// Answers every request with status and body, until disposed; returns the base URL.
		/// </summary>
		internal static string Serve(int status, string body, out HttpListener listener)
		{
			// Binding port 0 makes the OS pick a free port, which is released again so the
			// HttpListener can take the same number.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var server = listener = new HttpListener();
			server.Prefixes.Add(url);
			server.Start();
			// A background thread does not keep the process alive, and once the listener is
			// disposed GetContext throws, the catch swallows it and the loop ends.
			new Thread(() => {
				try {
					while (true) {
						var context = server.GetContext();
						// Every request gets the same status and body, whatever its path or
						// method.
						var bytes = Encoding.UTF8.GetBytes(body);
						context.Response.StatusCode = status;
						context.Response.ContentType = "application/json";
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						context.Response.Close();
					}
				} catch (Exception) {
				}
			}) { IsBackground = true }.Start();
			return url;
		}

		internal static void RunUntil(Func<bool> done)
		{
			// Up to 500 steps 10 ms apart, about five seconds; on timeout it simply returns, so
			// callers assert on the state afterwards.
			for (int i = 0; i < 500 && !done(); i++) {
				PlayerLoop.Step();
				Thread.Sleep(10);
			}
		}

		[Fact]
		public void HttpGetAndPostSyncPutRepliesIntoTheDataTree()
		{
			HttpListener listener;
			// One body serves both calls: the GET stores the reply itself at /user, and the POST
			// applies the "snc" PUT, whose "." path resolves against /user.
			var url = Serve(200, "{\"name\":\"Kim\",\"level\":3,\"snc\":[{\"pth\":\".\",\"mtd\":\"PUT\",\"val\":{\"name\":\"Lee\",\"level\":4}}]}", out listener);
			using (listener) {
				PlayerLoop.Reset();
				var source = CreateDataSource(typeof(Root).AssemblyQualifiedName);
				var syncs = new List<string>();
				source.OnDataSync += sync => syncs.Add(sync.path + "=" + Valvador.LitJson.JsonMapper.ToJson(sync.value));

				var get = source.HttpGet(new Uri(url + "api/user"), "/user");
				RunUntil(() => syncs.Count == 1);
				Profile profile;
				Assert.True(source.TryGetValue("/user", out profile));
				Assert.Equal(3, profile.level);
				// The synced value holds only name and level, without the reply's "snc" list.
				Assert.Equal("/user={\"name\":\"Kim\",\"level\":3}", syncs[0]);

				source.HttpPost(new Uri(url + "api/user"), "/user", "rename", "name", "Lee");
				RunUntil(() => syncs.Count == 2);
				Assert.True(source.TryGetValue("/user", out profile));
				Assert.Equal("Lee", profile.name);
				// After the POST, /user holds the PUT's values, name Lee and level 4, not the
				// reply's top-level Kim.
				Assert.Equal("/user={\"name\":\"Lee\",\"level\":4}", syncs[1]);
			}
		}

		[Fact]
		public void HttpErrorReachesOnHttpError()
		{
			HttpListener listener;
			// A 500 status is expected to come back as ServerError with that status code.
			var url = Serve(500, "{\"cod\":1}", out listener);
			using (listener) {
				PlayerLoop.Reset();
				var source = CreateDataSource(typeof(Root).AssemblyQualifiedName);
				HttpRequest failed = null;
				source.OnHttpError += request => failed = request;
				source.HttpGet(new Uri(url + "api/user"), "/user");
				RunUntil(() => failed != null);
				Assert.NotNull(failed);
				Assert.Equal(HttpResultStates.ServerError, failed.ResultState);
				Assert.Equal(500, failed.StatusCode);
			}
		}
	}
}
