// Stand-in for the Utage ADV engine (outside code, not rebuilt). JumpScenario plays a label's
// SendMessage commands from the scenario text handed to it, in the plainest CSV:
//   *label
//   Name,Arg2,Arg3,Arg4,Arg5
// Each command goes once through OnDoCommand, then through OnWait every frame until IsWait is
// false; after the last one IsEndScenario is true. An unknown label is logged and ends at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utage
{
	public class AdvCommandSendMessage
	{
		public string Name = "", Arg2 = "", Arg3 = "", Arg4 = "", Arg5 = "";
		public bool IsWait;
	}

	/// <summary>The parameter table: TrySetParameter sets only the names it declares.</summary>
	public class AdvParamManager
	{
		public Dictionary<string, object> Table = new Dictionary<string, object>();
		public bool TrySetParameter(string name, object value)
		{
			if (!Table.ContainsKey(name)) return false;
			Table[name] = value;
			return true;
		}
	}

	public class AdvConfig : MonoBehaviour
	{
		public bool IsSkip;
		public float MessageWindowTransparency = 1f;
	}

	public class AdvEngine : MonoBehaviour
	{
		/// <summary>The scenario text; the game ships none.</summary>
		public string ScenarioText = "";
		/// <summary>The object whose scripts receive the commands (Utage's SendMessage target).</summary>
		public GameObject MessageTarget;
		public AdvParamManager Param = new AdvParamManager();
		AdvConfig config;
		public AdvConfig Config { get { return config ? config : config = GetComponent<AdvConfig>() ?? gameObject.AddComponent<AdvConfig>(); } }
		public bool IsEndScenario { get; private set; } = true;

		Queue<AdvCommandSendMessage> commands = new Queue<AdvCommandSendMessage>();
		AdvCommandSendMessage current;

		public void JumpScenario(string label)
		{
			commands.Clear();
			current = null;
			List<string> lines = ScenarioText.Replace("\r", "").Split('\n').Select(l => l.Trim()).ToList();
			int start = lines.IndexOf("*" + label);
			if (start < 0)
			{
				Debug.LogError("Not found scenario label " + label);
				IsEndScenario = true;
				return;
			}
			foreach (string line in lines.Skip(start + 1).TakeWhile(l => !l.StartsWith("*")).Where(l => l.Length > 0))
			{
				string[] a = line.Split(',').Concat(Enumerable.Repeat("", 5)).ToArray();
				commands.Enqueue(new AdvCommandSendMessage { Name = a[0], Arg2 = a[1], Arg3 = a[2], Arg4 = a[3], Arg5 = a[4] });
			}
			IsEndScenario = false;
		}

		void Update()
		{
			GameObject target = MessageTarget ? MessageTarget : gameObject;
			while (!IsEndScenario)
			{
				if (current == null)
				{
					if (commands.Count == 0) { IsEndScenario = true; break; }
					current = commands.Dequeue();
					target.SendMessage("OnDoCommand", current);
				}
				target.SendMessage("OnWait", current);
				if (current.IsWait) break;
				current = null;
			}
		}
	}
}
