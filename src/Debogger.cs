using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
	public class Debogger : MoreBehaviour
	{
		public List<string> msgs;
		public int msgsCount = 10;

		void Start()
		{
			// Subscribed in Start and removed in OnDestroy, so it keeps receiving messages while
			// disabled.
			Debog.onDebug += AddLog;
		}

		void OnDestroy()
		{
			Debog.onDebug -= AddLog;
		}

		private void AddLog(string msg)
		{
			// The newest message goes first and only the msgsCount newest are kept; the whole list is
			// rewritten into Text and TextMesh on each message.
			msgs.Insert(0,msg);
			if (msgs.Count > msgsCount) msgs.RemoveRange(msgsCount, msgs.Count - msgsCount);
			ShowMessages();
		}

		private void ShowMessages()
		{
			Text t = GetComponent<Text>();
			TextMesh tm = GetComponent<TextMesh>();

			if (t)
			{
				t.text = string.Empty;
				foreach (string s in msgs)
				{
					t.text += s + "\n";
				}

			}

			if (tm)
			{
				tm.text = string.Empty;
				foreach (string s in msgs)
				{
					tm.text += s + "\n";
				}
			}
		}
	}
}
