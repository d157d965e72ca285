// Part of the engine stand-in: Social, a local platform (one local user; achievements kept in memory).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		void ReportProgress(Action<bool> callback);
	}

	internal sealed partial class LocalUser : ILocalUser
	{
		private bool m_authenticated;
		public string userName { get { return Environment.UserName; } }
		public string id { get { return "0"; } }
		public bool authenticated { get { return m_authenticated; } }
		public void Authenticate(Action<bool> callback) { m_authenticated = true; if (callback != null) callback(true); }
	}

	internal sealed partial class LocalAchievement : IAchievement
	{
		internal static readonly Dictionary<string, double> s_reported = new Dictionary<string, double>();
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }

		public void ReportProgress(Action<bool> callback)
		{
			if (id != null) s_reported[id] = percentCompleted;
			if (callback != null) callback(id != null);
		}
	}
}

namespace UnityEngine
{
	public static partial class Social
	{
		private static readonly LocalUser s_user = new LocalUser();

		public static ILocalUser localUser { get { return s_user; } }

		public static IAchievement CreateAchievement() { return new LocalAchievement(); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			IAchievement a = CreateAchievement();
			a.id = achievementID;
			a.percentCompleted = progress;
			a.ReportProgress(callback);
		}
	}
}
