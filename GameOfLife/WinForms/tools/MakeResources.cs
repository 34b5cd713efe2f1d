// Makes ../GameFrameForm.resources, the blank placeholder art that GameFrameForm.Designer.cs reads:
//   mcs MakeResources.cs -r:System.Windows.Forms -r:System.Drawing && mono MakeResources.exe ../../src/GameFrameForm.Designer.cs ../GameFrameForm.resources
// Every image is a transparent bitmap (16 px for SmallImage and the status label, else 32 px), the icon a
// transparent 16 px icon, and each ImageList stream holds blank 16 px images in the stream layout that
// Mono's ImageListStreamer reads ("MSFt", run-length coded header + BMP strip), since Mono cannot write one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

[Serializable]
class ImageStreamData : ISerializable
{
    readonly byte[] data;
    public ImageStreamData(int count) { data = Encode(count); }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.SetType(typeof(ImageListStreamer));
        info.AddValue("Data", data);
    }

    static byte[] Encode(int count)
    {
        var raw = new MemoryStream();
        var w = new BinaryWriter(raw);
        w.Write((ushort)0x4C49); w.Write((ushort)0x101);                      // magic "IL", version
        w.Write((ushort)count); w.Write((ushort)count); w.Write((ushort)count); // images, max images, columns
        w.Write((ushort)16); w.Write((ushort)16);                               // image size
        w.Write(0);                                                             // back colour
        w.Write((ushort)0x20);                                                  // 32 bit colour
        for (int i = 0; i < 4; i++) w.Write((short)-1);                         // overlays
        var bmp = new MemoryStream();
        new Bitmap(16 * count, 16, PixelFormat.Format32bppArgb).Save(bmp, ImageFormat.Bmp);
        byte[] b = bmp.ToArray();
        BitConverter.GetBytes(0).CopyTo(b, 34);                                 // biSizeImage 0: length = bfSize
        w.Write(b);
        byte[] plain = raw.ToArray();
        var rle = new MemoryStream();
        rle.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
        for (int i = 0; i < plain.Length; )
        {
            int n = 1;
            while (i + n < plain.Length && n < 255 && plain[i + n] == plain[i]) n++;
            rle.WriteByte((byte)n); rle.WriteByte(plain[i]);
            i += n;
        }
        return rle.ToArray();
    }
}

static class MakeResources
{
    static Icon BlankIcon()
    {
        var ico = new MemoryStream();
        var w = new BinaryWriter(ico);
        w.Write((short)0); w.Write((short)1); w.Write((short)1);               // ICONDIR: icon, 1 image
        w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0);
        w.Write((short)1); w.Write((short)32);
        int size = 40 + 16 * 16 * 4 + 16 * 4;                                  // header, pixels, AND mask
        w.Write(size); w.Write(22);
        w.Write(40); w.Write(16); w.Write(32); w.Write((short)1); w.Write((short)32);
        w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
        w.Write(new byte[16 * 16 * 4]);
        w.Write(new byte[16 * 4]);
        ico.Position = 0;
        return new Icon(ico);
    }

    static byte[] Serialize(object o)
    {
        var ms = new MemoryStream();
        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, o);
        return ms.ToArray();
    }

    static void Main(string[] args)
    {
        string designer = File.ReadAllText(args[0]);
        var keys = new SortedSet<string>();
        foreach (Match m in Regex.Matches(designer, "resources\\.GetObject\\(\"([^\"]+)\"\\)")) keys.Add(m.Groups[1].Value);
        using (var writer = new ResourceWriter(args[1]))
        {
            foreach (string key in keys)
            {
                if (key == "$this.Icon") writer.AddResource(key, BlankIcon());
                else if (key.EndsWith(".ImageStream")) writer.AddResourceData(key, typeof(ImageListStreamer).AssemblyQualifiedName,
                    Serialize(new ImageStreamData(key == "imageListGameType.ImageStream" ? 16 : 7)));
                else
                {
                    int side = key.EndsWith(".SmallImage") || key.StartsWith("toolStrip") ? 16 : 32;
                    writer.AddResource(key, new Bitmap(side, side, PixelFormat.Format32bppArgb));
                }
            }
        }
        Console.WriteLine(keys.Count + " resources written to " + args[1]);
    }
}
