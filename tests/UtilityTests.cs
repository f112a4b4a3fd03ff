/*
 * Tests that Utility writes a CallerID to a memory stream and reads the same type back. They also
 * test that a stream naming a type from another assembly is refused, and that GetDirectory returns
 * an existing folder. ForeignCallerID writes such a renamed type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace CallerIDObjects.Tests
{
	[Serializable]
	public class ForeignCallerID : CallerID, ISerializable
	{
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Changing these fields makes the stream record XElement instead of ForeignCallerID.
			info.AssemblyName = "System.Xml.Linq";
			info.FullTypeName = "System.Xml.Linq.XElement";
		}
	}

	public class UtilityTests
	{
		[Fact]
		public void WrittenCallerIDIsReadBack()
		{
			MemoryStream stream = new MemoryStream();
			Utility.DoBinarySerialization(stream, new CallerID());
			// BinaryDeserialize is called next without seeking, so the write must leave the stream
			// rewound.
			Assert.Equal(0, stream.Position);
			Assert.IsType<CallerID>(Utility.BinaryDeserialize(stream));
		}

		[Fact]
		public void BinderRefusesForeignType()
		{
			MemoryStream stream = new MemoryStream();
			Utility.DoBinarySerialization(stream, new ForeignCallerID());
			SerializationException e = Assert.Throws<SerializationException>(() => Utility.BinaryDeserialize(stream));
			Assert.StartsWith("Type not allowed", e.Message);
			// The type must be refused before its named assembly is ever loaded.
			Assert.DoesNotContain(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == "System.Xml.Linq");
		}

		[Fact]
		public void GetDirectoryCreatesFolder()
		{
			Assert.True(Directory.Exists(Utility.GetDirectory()));
		}
	}
}
