// Stand-in for the Facebook SDK for Unity (FB, FBResult, FacebookDelegate, HttpMethod): a sign-in service with no account here, so it answers "not signed in".
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		POST,
	}

	public class FBResult
	{
		public FBResult(string error)
		{
			Error = error;
		}

		/// <summary>Empty on success, else what went wrong.</summary>
		public string Error { get; private set; }
	}

	public static class FB
	{
		const string NotSignedIn = "not signed in";

		public static string AppId
		{
			get { return string.Empty; }
		}

		public static string UserId
		{
			get { return string.Empty; }
		}

		public static string AccessToken
		{
			get { return string.Empty; }
		}

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			Answer(callback);
		}

		public static void Logout()
		{
		}

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", FacebookDelegate callback = null)
		{
			Answer(callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
		{
			Answer(callback);
		}

		/// <summary>
		/// Calls back at once with the same fixed error for every call and sends nothing, whereas
		/// the SDK answers only after its request to Facebook completes.
		/// </summary>
		static void Answer(FacebookDelegate callback)
		{
			if (callback != null)
				callback(new FBResult(NotSignedIn));
		}
	}
}
