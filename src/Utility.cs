/*
 * Serializes a CallerID to a stream with BinaryFormatter and reads it back, and returns a CallerID
 * folder under common application data, creating it when absent. Both stream methods set the
 * stream to position 0, so one stream can be written and then read at once. Deserialization sends
 * each type name through a nested binder that resolves only types from listed assemblies and
 * namespaces, and throws SerializationException for any other type.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace CallerIDObjects
{
	public class Utility
	{
		public static void DoBinarySerialization(Stream stream, CallerID callerID)
		{
			IFormatter formatter = new BinaryFormatter();
			formatter.Context = new StreamingContext(StreamingContextStates.CrossMachine);
			formatter.Serialize(stream, callerID);
			stream.Flush();
			// Rewinding lets the caller pass the stream straight to BinaryDeserialize or copy it
			// from the start.
			stream.Position = 0;
		}

		public static CallerID BinaryDeserialize(Stream stream)
		{
			stream.Position = 0;
			IFormatter formatter = new BinaryFormatter();
			formatter.Context = new StreamingContext(StreamingContextStates.CrossMachine);
			formatter.Binder = new CallerIDBinder();
			return (CallerID)formatter.Deserialize(stream);
		}

		public static string GetDirectory()
		{
			string strAppDataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
			strAppDataDirectory += "\\CallerID";
			if(!Directory.Exists(strAppDataDirectory))
			{
				Directory.CreateDirectory(strAppDataDirectory);
			}

			return strAppDataDirectory;
		}

		private sealed class CallerIDBinder : SerializationBinder
		{
			/// <summary>
			/// Simple assembly names the resolver will load; any other name makes BindToType throw
			/// before loading.
			/// </summary>
			private static readonly string[] AssemblyNames = { typeof(CallerID).Assembly.GetName().Name, typeof(System.Drawing.Image).Assembly.GetName().Name, "System.Drawing", typeof(object).Assembly.GetName().Name, "mscorlib" };

			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, delegate(AssemblyName name)
				{
					if(Array.IndexOf(AssemblyNames, name.Name) < 0)
					{
						throw new SerializationException("Type not allowed: " + typeName);
					}
					try
					{
						return Assembly.Load(name);
					}
					catch(FileNotFoundException)
					{
						// With throwOnError false, a null here makes Type.GetType return null,
						// which the check below reports as an unknown type.
						return null;
					}
				}, null, false);
				if(type == null)
				{
					throw new SerializationException("Unknown type: " + typeName);
				}

				// Any type from the CallerID or System.Drawing assemblies is accepted;
				// core-library types must also pass the delegate and namespace checks below.
				if(type.Assembly == typeof(CallerID).Assembly || type.Assembly == typeof(System.Drawing.Image).Assembly)
				{
					return type;
				}

				if(type.Assembly == typeof(object).Assembly
					&& !typeof(Delegate).IsAssignableFrom(type)
					&& type.FullName != "System.DelegateSerializationHolder"
					&& (type.Namespace == "System"
						|| type.Namespace == "System.Collections"
						|| type.Namespace == "System.Collections.Generic"
						|| type.Namespace == "System.Globalization"))
				{
					return type;
				}

				throw new SerializationException("Type not allowed: " + typeName);
			}
		}
	}
}
