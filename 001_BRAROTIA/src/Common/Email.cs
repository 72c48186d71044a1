using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using BRAROTIA.Common;

namespace BRAROTIA.Common
{
	/// <summary>
	/// Email Utility class used to send Email through the SMTP server given.
	/// </summary>
	public static class Email
	{
		/// <summary>
		/// Send an email through the SMTP server serverAddress
		/// </summary>
		/// <param name="serverAddress">SMTP server, "host" or "host:port"; port 587 (with TLS) if none is given</param>
		/// <param name="userName">Gmail user name. Provide this without @gmail part</param>
		/// <param name="passWord">Password</param>
		/// <param name="senderEmailAddress">Email address of the sender</param>
		/// <param name="to">Email address of the recipient</param>
		/// <param name="cc">cc email address; this can be more than one</param>
		/// <param name="bcc">bcc email address; this can be more than one</param>
		/// <param name="subject">Email subject</param>
		/// <param name="body">Email Body</param>
		public static void SendEmail(string serverAddress, string userName, string passWord,
		string senderEmailAddress, string to, string cc, string bcc, string subject, string body)
		{
			try
			{
				using var smtpClient = new SmtpClient();

				// "smtp:25" gives port 25 without TLS; "smtp" alone gives 587 with TLS. A
				// non-numeric port makes int.Parse throw.
				var server = serverAddress.Split(':');
				smtpClient.Port = server.Length > 1 ? int.Parse(server[1]) : 587;
				smtpClient.Host = server[0];
				// TLS (STARTTLS) on the submission port 587; other ports talk plain SMTP.
				smtpClient.EnableSsl = smtpClient.Port == 587;
				// The timeout is in milliseconds, so Send gives up after 10 seconds.
				smtpClient.Timeout = 10000;
				smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
				smtpClient.UseDefaultCredentials = false;
				smtpClient.Credentials = new NetworkCredential(userName, passWord);

				using var email = new MailMessage(senderEmailAddress, to);
				// Empty entries from ",," or a trailing comma are skipped. Split throws on a null
				// cc or bcc.
				string[] ccs = cc.Split(',');
				foreach (var cstr in ccs)
				{
					if (!string.IsNullOrEmpty(cstr))
					{
						email.CC.Add(cstr);
					}
				}

				string[] bccs = bcc.Split(',');
				foreach (var bstr in bccs)
				{
					if (!string.IsNullOrEmpty(bstr))
					{
						email.Bcc.Add(bstr);
					}
				}

				email.Subject = subject;
				email.Body = body;
				email.BodyEncoding = Encoding.UTF8;
				// The body is sent as UTF-8 HTML.
				email.IsBodyHtml = true;
				email.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;

				smtpClient.Send(email);
			}
			catch (Exception)
			{
			}
		}

		public static bool IsValidEmail(this string emailAddress)
		{
			return new EmailValidator().IsValidEmail(emailAddress);
		}

		/// <summary>
		/// Writes the message as a mail file. With addUnsentHeader, the first line is "X-Unsent:
		/// 1", which mail clients read as an unsent draft.
		/// </summary>
		public static void Save(this MailMessage message, string filename, bool addUnsentHeader = true)
		{
			using (var filestream = File.Open(filename, FileMode.Create))
			{
				if (addUnsentHeader)
				{
					// Write(byte[]) writes raw bytes with no length prefix. The writer is not
					// disposed, so filestream stays open for the copy below.
					var binaryWriter = new BinaryWriter(filestream);
					binaryWriter.Write(Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));
				}

				// The message is written as SMTP would send it, into an empty folder of its own,
				// and copied from there after the header.
				var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(folder);
				try
				{
					new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder }.Send(message);
					// The new folder holds only the one file Send wrote, so index 0 is that file.
					using (var written = File.OpenRead(Directory.GetFiles(folder)[0]))
						written.CopyTo(filestream);
				}
				finally
				{
					// The temporary folder is removed even when Send or the copy throws.
					Directory.Delete(folder, true);
				}
			}
		}
	}
}
