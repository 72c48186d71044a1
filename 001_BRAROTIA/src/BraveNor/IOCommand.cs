using System;
using System.Collections.Generic;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
	public class IOCommand : Command
	{
		#region Properties

		public IOCommandTypes IOCommandType { get; set; }
		public FileTransferTypes TransferTypes { get; set; }
		public IODirection Direction { get; set; }
		public string Path { get; set; }
		public string FileName { get; set; }
		public long FileSize { get; set; }
		public DateTime FileLastModifiedDate { get; set; }
		public string Id { get; set; }
		public long Position { get; set; }
		public byte[] Data { get; set; }
		public bool More { get; set; }		
		public bool Close { get; set; }
		#endregion

		public IOCommand(string commandName)
			: base(commandName)
		{
		}

		/// <summary>
		/// Values holds the fields of the command split by ';'. Values[0] is the type and Values[1]
		/// the id, except for LIST, where Values[1] is the path. Missing fields throw
		/// IndexOutOfRangeException.
		/// </summary>
		public override void ProcessParams()
		{
			// Type;Id
			// OPEN;Id;DIRECTION;PATH;TYPE;FILENAME;FILESIZE#LASTMODIFIEDDATEISO8601
			Id = this.Values[1];

			if (Values[0] == "OPEN")
			{
				IOCommandType = IOCommandTypes.Open;

				Path = this.Values[3];

				// An unknown direction leaves Direction at its default value.
				if (Values[2] == "UPLOAD")
				{
					this.Direction = IODirection.Upload;
				}                

				if (Values[2] == "DOWNLOAD")
				{
					this.Direction = IODirection.Download;
				}                

				// TYPE may list several transfer kinds joined by '#', such as BYTESTREAM#HTTP, and
				// each is OR-ed into the flags; unknown names are skipped.
				var transferTexts = this.Values[4].Split('#');
				this.TransferTypes = FileTransferTypes.None;
				foreach (var transferText in transferTexts) 
				{
					if (transferText == "BYTESTREAM")
					{
						this.TransferTypes |= FileTransferTypes.DirectBytesStream;
					}
					if (transferText == "HTTP")
					{
						this.TransferTypes |= FileTransferTypes.HttpStream;
					}
					if (transferText == "HTTPPROXY")
					{
						this.TransferTypes |= FileTransferTypes.HttpProxyStream;
					}
				}
				this.FileName = this.Values[5];

				// Field 6 is size#date, for example 2048#2014-03-01T10:00:00Z; a value without '#'
				// throws.
				var sizeAndLastModified = this.Values[6].Split('#');

				this.FileSize = Convert.ToInt64(sizeAndLastModified[0]);
				this.FileLastModifiedDate = Utility.Iso8601ToDateTime(sizeAndLastModified[1]);
			}

			if (this.Values[0] == "CANCEL")
			{
				IOCommandType = IOCommandTypes.Cancel;
			}

			if (this.Values[0] == "CANCELLED")
			{
				IOCommandType = IOCommandTypes.Cancelled;
			}

			if (this.Values[0] == "FAILED")
			{
				IOCommandType = IOCommandTypes.Failed;
			}

			if (this.Values[0] == "ACCEPT")
			{
				IOCommandType = IOCommandTypes.Accept;
			}

			if (this.Values[0] == "LIST")
			{
				IOCommandType = IOCommandTypes.List;
				// LIST uses Values[1] as the path, so Id also receives the path.
				Path = this.Values[1];
				this.OrderBy = this.Values[2];
			}

			if (this.Values[0] == "START")
			{
				IOCommandType = IOCommandTypes.Start;
				Position = Convert.ToInt64(this.Values[2]);
			}

			if (this.Values[0] == "DATA")
			{
				IOCommandType = IOCommandTypes.Data;

				// Values[2] sets More or Close; any other value leaves both false.
				if (this.Values[2] == "MORE")
				{
					this.More = true;
				}

				if (this.Values[2] == "CLOSE")
				{
					this.Close = true;
				}

				Position = Convert.ToInt64(this.Values[3]);

				// Values[4] must look like a data URL, such as
				// data:application/octet-stream;base64,AAEC. It is split on ',' and then on ';' to
				// read the encoding.
				var dataParts = this.Values[4].Split(',');
				var typeParts = dataParts[0].Split(';');				

				// Data is set only for base64 and stays null for any other encoding.
				if (typeParts[1].ToUpper() == "BASE64")
				{
					this.Data = StringUtility.Base64DecodeBytes(dataParts[1]);
				}
			}

			if (this.Values[0] == "NEXT")
			{
				IOCommandType = IOCommandTypes.Next;
				Position = Convert.ToInt64(this.Values[2]);
			}
		}

		public string OrderBy { get; set; }
	}
}
