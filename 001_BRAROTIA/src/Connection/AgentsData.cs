using System.Collections.Generic;
using System.Reflection;
using System.IO;
using BRAROTIA.Common;

namespace BRAROTIA.Connection
{
	public class AgentsData
	{
		/// <summary>
		/// Filled once, lazily, under LockObject in UserAgents.
		/// </summary>
		static UserAgentCollection _userAgents;

		static object _lockObject = new object();
		static object LockObject
		{
			get
			{
				return _lockObject;
			}
			set
			{
				_lockObject = value;
			}
		}

		void LoadAgentData()
		{
			Assembly assembly = this.GetType().Assembly;
			// The embedded resource name is the assembly name followed by
			// .Resources.UserAgents.js.
			string resourceName = assembly.GetName().Name + ".Resources.UserAgents.js";
			using (Stream s = assembly.GetManifestResourceStream(resourceName))
			{
				var data = new StringStream();
				// Throws if that resource is missing, because the stream is then null.
				s.CopyTo(data);

				var exampleList = new UserAgentInfoCollection();
				exampleList.Add(new UserAgentInfo() { Mobile = true, Vendor = "Acer", UserAgent = "Mozilla/5.0 (Linux; U; Android 3.2.1; en-us; A100 Build/HTK55D) AppleWebKit/534.13 (KHTML, like Gecko) Version/4.0 Safari/534.13" });

				var json = exampleList.GetJsonFrom<UserAgentInfoCollection>(true);
				exampleList = JsonComponentUtil.LoadFromJson<UserAgentInfoCollection>(json);

				var list = JsonComponentUtil.LoadFromJson<UserAgentInfoCollection>(data.StringData);

				foreach (var item in list)
				{
					// On duplicate user agent strings the first entry wins.
					if (!UserAgents.ContainsKey(item.UserAgent))
					{
						_userAgents.Add(item.UserAgent, item);
					}
				}
			}
		}

		public static UserAgentCollection UserAgents
		{
			get
			{				
				lock (LockObject)
				{
					if (_userAgents == null)
					{
						// Must be assigned before LoadAgentData, because LoadAgentData reads
						// UserAgents again and would otherwise create a second list. The lock
						// allows that because it is taken again on the same thread.
						_userAgents = _userAgents ?? new UserAgentCollection();			
						var data = new AgentsData();
						data.LoadAgentData();
					}

					return _userAgents;
				}
			}
		}

		public static UserAgentInfo Get(string userAgent)
		{
			// Indexer lookup; how an unknown string is handled depends on ThreadSafeSortedList.
			return AgentsData.UserAgents[userAgent];
		}

	}
}
