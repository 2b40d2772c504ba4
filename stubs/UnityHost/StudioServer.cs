// Stands in for the studio's backend server (app-backend.example): a tiny local plain-text HTTP server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityHost
{
	public class StudioServer
	{
		public int Port;
		public string AdsStatus = null;
		public bool NoAnswer = false;
		public List<string> Confirmations = new List<string>();
		public List<string> Promotions = new List<string> { "com.example.puzzle", "com.example.racing" };
		public List<string[]> Scores = new List<string[]>();
		TcpListener mListener;
		volatile bool mRunning;
		const string DefaultXml = "<ads><ShowPerc>5</ShowPerc><IsCheckUpdate>1</IsCheckUpdate>" +
			"<GoogleFullAd>ca-app-pub-3940256099942544/1033173712</GoogleFullAd>" +
			"<GoogleBannerAd>ca-app-pub-3940256099942544/6300978111</GoogleBannerAd>" +
			"<FbUnitId>1234567890_1234567890</FbUnitId><IsShowFB>1</IsShowFB>" +
			"<ISDelayFB>1</ISDelayFB><IsShowFBonStart>1</IsShowFBonStart></ads>";

		public static StudioServer Start()
		{
			var lServer = new StudioServer();
			lServer.mListener = new TcpListener(IPAddress.Loopback, 0);
			lServer.mListener.Start();
			lServer.Port = ((IPEndPoint)lServer.mListener.LocalEndpoint).Port;
			lServer.mRunning = true;
			new Thread(lServer.AcceptLoop) { IsBackground = true }.Start();
			return lServer;
		}

		public void Stop()
		{
			mRunning = false;
			try { mListener.Stop(); } catch (Exception) { }
		}

		void AcceptLoop()
		{
			while (mRunning) {
				TcpClient lClient;
				try { lClient = mListener.AcceptTcpClient(); } catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(lClient));
			}
		}

		void Serve(TcpClient aClient)
		{
			using (aClient)
			try {
				NetworkStream lStream = aClient.GetStream();
				var lReader = new StreamReader(lStream, Encoding.ASCII);
				string lLine = lReader.ReadLine();
				while (!string.IsNullOrEmpty(lReader.ReadLine())) { }
				string[] lParts = (lLine ?? "").Split(' ');
				if (lParts.Length < 2) return;
				Uri lUri = new Uri(new Uri("http://app-backend.example"), lParts[1]);
				var lQuery = new Dictionary<string, string>();
				foreach (string lPair in lUri.Query.TrimStart('?').Split('&')) {
					if (lPair.Length == 0) continue;
					int lEq = lPair.IndexOf('=');
					string lKey = Uri.UnescapeDataString((lEq < 0 ? lPair : lPair.Substring(0, lEq)).Replace('+', ' '));
					lQuery[lKey] = lEq < 0 ? "" : Uri.UnescapeDataString(lPair.Substring(lEq + 1).Replace('+', ' '));
				}
				string lPath = lUri.AbsolutePath;
				if (lPath == "/admin/status_files/get_ads_visibility_status.php" && NoAnswer) return;
				string lType = "text/plain";
				byte[] lBody = Handle(lPath, lQuery, ref lType);
				lStream.Write(Encoding.ASCII.GetBytes((lBody == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
					"\r\nContent-Type: " + lType + "\r\nContent-Length: " + (lBody?.Length ?? 0) + "\r\nConnection: close\r\n\r\n"));
				if (lBody != null) lStream.Write(lBody);
			} catch (Exception) { }
		}

		byte[] Handle(string aPath, Dictionary<string, string> aQuery, ref string aType)
		{
			string lText = null;
			string Q(string aK) => aQuery.GetValueOrDefault(aK, "");
			string lG = Q("g");
			const string lPromo = "/app_content_v2/promotion/";
			if (aPath == "/admin/status_files/get_ads_visibility_status.php")
				lText = AdsStatus ?? DefaultXml;
			else if (aPath == lPromo + "installed_confirmation.php") {
				lock (Confirmations) Confirmations.Add(Q("capp"));
				lText = "1";
			} else if (aPath == lPromo + "get_promotions.php") {
				string lP = Q("p");
				lock (Promotions) lText = string.Join("\n", Promotions.Where(aR => aR != lP)
					.Select(aR => aR + "#http://www.app-backend.example" + lPromo + "images/" + aR + ".png"));
			} else if (aPath.StartsWith(lPromo + "images/")) {
				string lName = aPath.Substring((lPromo + "images/").Length);
				bool lKnown;
				lock (Promotions) lKnown = Promotions.Any(aR => aR + ".png" == lName);
				if (!lKnown) return null;
				aType = "image/png";
				return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "promo.png"));
			} else if (aPath == "/app_content_v2/scores/submit_score.php") {
				string lN = Q("n");
				bool lOk = lG != "" && lN != "" && int.TryParse(Q("s"), out _);
				if (lOk) lock (Scores) Scores.Add(new[] { lG, lN, Q("c"), Q("s") });
				lText = lOk ? "1" : "0";
			} else if (aPath == "/app_content_v2/scores/get_scores.php") {
				lock (Scores) lText = string.Join("\n", Scores.Where(aR => aR[0] == lG)
					.OrderByDescending(aR => int.Parse(aR[3])).Select(aR => aR[1] + "#" + aR[2] + "#" + aR[3]));
			}
			return lText == null ? null : Encoding.UTF8.GetBytes(lText);
		}
	}
}
