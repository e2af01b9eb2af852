/*
 * Writes one value of each kind that GameDataWriter handles into a memory stream, then reads them
 * back in the same order with GameDataReader and requires each one to match exactly.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void WriterAndReaderRoundTripEveryValueKind()
    {
        // One MemoryStream serves both the writer and the reader, so the bytes read are exactly
        // the bytes written.
        var stream = new MemoryStream();
        var writer = new GameDataWriter(new BinaryWriter(stream));
        writer.Write(true);
        writer.Write("Kitchen");
        writer.Write(1.5f);
        writer.Write(2.25);
        writer.Write(-7);
        writer.Write(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f));
        writer.Write(new Vector3(1, 2, 3));
        writer.Write(new Color(0.25f, 0.5f, 0.75f, 1f));
        writer.Write(typeof(GameDataTests));

        // Writing leaves the position at the end of the stream, so it is set back to 0 before
        // reading.
        stream.Position = 0;
        var reader = new GameDataReader(new BinaryReader(stream));
        Assert.True(reader.ReadBool());
        Assert.Equal("Kitchen", reader.ReadString());
        Assert.Equal(1.5f, reader.ReadFloat());
        Assert.Equal(2.25, reader.ReadDouble());
        Assert.Equal(-7, reader.ReadInt());
        Quaternion q = reader.ReadQuaternion();
        Assert.Equal((0.1f, 0.2f, 0.3f, 0.9f), (q.x, q.y, q.z, q.w));
        Assert.Equal(new Vector3(1, 2, 3), reader.ReadVector3());
        Color c = reader.ReadColor();
        Assert.Equal((0.25f, 0.5f, 0.75f, 1f), (c.r, c.g, c.b, c.a));
        Assert.Equal(typeof(GameDataTests), reader.ReadType());
        // After reading, the position must equal the stream's length, so the reader used every
        // written byte and nothing more.
        Assert.Equal(stream.Length, stream.Position);
    }
}
