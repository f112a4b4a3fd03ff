/*
 * Writes an empty CallerID into a memory stream, then prints its byte count, the object read back
 * and a folder path.
 */
#:project ../src/CallerIDObjects.csproj
using System;
using System.IO;
using CallerIDObjects;

MemoryStream stream = new MemoryStream();
Utility.DoBinarySerialization(stream, new CallerID());
Console.WriteLine("Bytes written: " + stream.Length);
Console.WriteLine("Read back: " + Utility.BinaryDeserialize(stream));
Console.WriteLine("Folder: " + Utility.GetDirectory());
