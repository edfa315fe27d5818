/*
 * Holds the player's messages and replaces them on each Ok answer. MessageUpdateHandler is raised
 * only when the new list differs from the held one.
 */
using System;
using System.Collections.Generic;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Mail
{
	public class MessageManager
	{
		public List<Mail> Messages = new List<Mail>();

		/// <summary>
		/// The messages changed: one came or went.
		/// </summary>
		public event EventHandler MessageUpdateHandler;

		public void LoadMessages()
		{
			WSManager.Instance.Send<List<Mail>>(WSPath.Messages, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					return;
				}
				List<Mail> messages = (List<Mail>)response.Data;
				List<Mail> old = Messages;
				// A count change catches removals, and the Id check catches a swap at equal count,
				// e.g. old {1,2} and new {1,3}. A change of order alone is not counted as a
				// change.
				bool isChanged = messages.Count != old.Count || messages.Exists(mail => !old.Exists(item => item.Id == mail.Id));
				Messages = messages;
				if (isChanged)
				{
					OnMessageUpdate();
				}
			});
		}

		protected virtual void OnMessageUpdate()
		{
			if (MessageUpdateHandler != null)
			{
				MessageUpdateHandler(this, EventArgs.Empty);
			}
		}
	}
}
