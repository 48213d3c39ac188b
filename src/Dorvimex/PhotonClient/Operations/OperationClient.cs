using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.PhotonClient.Operations
{
	/// <summary>
	/// The client's tables from an operation code to the function that builds the response or
	/// event of that code from its joined data string. Built from the operation classes of this
	/// assembly, each of which names its own code.
	/// </summary>
	public static class OperationClient
	{
		public static Dictionary<byte, CreateResponseFromString> ResponseFactory = new Dictionary<byte, CreateResponseFromString>();
		public static Dictionary<byte, CreateEventFromString> EventFactory = new Dictionary<byte, CreateEventFromString>();

		public static void Initialize()
		{
			var responses = new Dictionary<byte, CreateResponseFromString>();
			var events = new Dictionary<byte, CreateEventFromString>();
			foreach (Type type in typeof(OperationClient).Assembly.GetTypes())
			{
				if (type.IsAbstract || type.IsGenericTypeDefinition)
				{
					continue;
				}
				// The code getters read no state, so an instance built without a constructor
				// serves to ask for it.
				if (typeof(ResponseBase).IsAssignableFrom(type))
				{
					var prototype = (ResponseBase)FormatterServices.GetUninitializedObject(type);
					responses[prototype.Code] = prototype.CreateInstanceFromString;
				}
				else if (typeof(EventBase).IsAssignableFrom(type))
				{
					var prototype = (EventBase)FormatterServices.GetUninitializedObject(type);
					events[prototype.Code] = prototype.CreateInstanceFromString;
				}
			}
			ResponseFactory = responses;
			EventFactory = events;
		}
	}
}
