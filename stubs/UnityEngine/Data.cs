// Stand-in for Unity's JsonUtility (on Newtonsoft.Json, with Unity's field rules), PlayerPrefs
// (kept in a JSON file so a restart reads them) and WWW / WWWForm (real HTTP through HttpClient).
// Written from the game's callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		/// <summary>Fields only: public ones and [SerializeField] ones, as Unity serializes them.</summary>
		class FieldRules : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t) =>
				t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
					.Cast<MemberInfo>().ToList();
			protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s)
			{
				var p = base.CreateProperty(m, s);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldRules(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj, bool prettyPrint = false) =>
			JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

		public static T FromJson<T>(string json) =>
			string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);
	}

	/// <summary>Kept in the file named by PLAYERPREFS_FILE, else ~/.config/game/playerprefs.json;
	/// written at the end of each frame that changed it.</summary>
	public static class PlayerPrefs
	{
		public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "game", "playerprefs.json");
		static Dictionary<string, object> data = new Dictionary<string, object>();
		static bool dirty;

		internal static void Reload()
		{
			data = File.Exists(FilePath)
				? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
				: new Dictionary<string, object>();
			dirty = false;
		}

		internal static void Flush()
		{
			if (!dirty) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(data));
			dirty = false;
		}

		static void Put(string k, object v) { data[k] = v; dirty = true; }
		public static void SetInt(string k, int v) => Put(k, v);
		public static void SetFloat(string k, float v) => Put(k, v);
		public static void SetString(string k, string v) => Put(k, v);
		public static int GetInt(string k, int d = 0) => data.TryGetValue(k, out var v) ? Convert.ToInt32(v) : d;
		public static float GetFloat(string k, float d = 0f) => data.TryGetValue(k, out var v) ? Convert.ToSingle(v) : d;
		public static string GetString(string k, string d = "") => data.TryGetValue(k, out var v) ? v.ToString() : d;
		public static void DeleteAll() { data.Clear(); dirty = true; }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
		public void AddField(string name, int value) => AddField(name, value.ToString());
		internal HttpContent Content() => new FormUrlEncodedContent(fields);
	}

	/// <summary>Starts the request at once; a coroutine that yields it resumes once isDone.
	/// error is null on success, else the status line or the failure's message.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		public string error { get; private set; }
		public string text { get; private set; }
		public bool isDone => task.IsCompleted;

		public WWW(string url) { task = Run(() => client.GetAsync(url)); }
		public WWW(string url, WWWForm form) { task = Run(() => client.PostAsync(url, form.Content())); }
		public WWW(string url, byte[] postData) { task = Run(() => client.PostAsync(url, new ByteArrayContent(postData))); }

		async Task Run(Func<Task<HttpResponseMessage>> send)
		{
			try
			{
				using var r = await send();
				text = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
				text = "";
			}
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
