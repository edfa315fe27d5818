using System;
using System.Collections.Generic;

namespace Com.Obdalio.WebService.Mail
{
	public class MessageManager
	{
		public List<Mail> Messages = new List<Mail>();

		public event EventHandler MessageUpdateHandler;
	}
}
