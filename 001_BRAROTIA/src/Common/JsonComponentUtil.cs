using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace BRAROTIA.Common
{
	public static class JsonComponentUtil
	{
		/// <summary>
		/// Load implementation for input stream
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="json">DataContainer to load from Json</param>
		/// <param name="parent">ParentDataContainer of Datacontainer being Deserialized</param>
		/// <returns></returns>
		public static T LoadFromJson<T>(string json, object parent = null)
		{
			// Position is set to 0 so ReadObject starts at the first character. T must be a data
			// contract type.
			DataContractJsonSerializer tempSerializer = new DataContractJsonSerializer(typeof(T));
			StringStream tempStream = new StringStream { StringData = json, Position = 0 };

			return (T)tempSerializer.ReadObject(tempStream);
		}

		/// <summary>
		/// Load implementation for input stream
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="xml">Xml to be loaded from</param>
		/// <param name="parent">ParentDataContainer of Datacontainer being Deserialized</param>
		/// <returns></returns>
		public static T LoadFromXml<T>(string xml, object parent = null)
		{
			DataContractSerializer tempSerializer = new DataContractSerializer(typeof(T));
			StringStream tempStream = new StringStream { StringData = xml, Position = 0 };

			return (T)tempSerializer.ReadObject(tempStream);
		}

		/// <summary>
		/// Serializes an object to Json.
		/// </summary>
		/// <param name="anObject">The input object.</param>
		/// <returns>A Json string.</returns>
		public static string GetJsonFrom<T>(this object anObject, bool removeNullObject = true) where T : class
		{
			// The object is written with the contract of T, not its runtime type, so anObject must
			// be a T.
			DataContractJsonSerializer tempSerializer = new DataContractJsonSerializer(typeof(T));
			StringStream tempStream = new StringStream();
			tempSerializer.WriteObject(tempStream, anObject);

			// By default, null members are stripped from the output; pass false to keep them.
			if (!removeNullObject)
			{
				return tempStream.StringData;
			}

			return tempStream.StringData.RemoveJsonNulls();
		}
	}
}
