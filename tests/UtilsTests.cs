/*
 * Tests the framework's utilities against fixed inputs: JSON and OBJ parsing, XML and binary
 * packing, file dumping, command splitting, the singleton, both updaters and the FPS counter.
 * Parallel runs are switched off for the assembly. This keeps tests that share static stub state
 * (Time.deltaTime, Console output, the live-object list) or rely on wall-clock timing from running
 * at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Framework.Utils.FPSCounter;
using Framework.Utils.JsonReader;
using Framework.Utils.ObjReader;
using Framework.Utils.Serialization;
using Framework.Utils.Singleton;
using Framework.Utils.Updater;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Tests
{
    /// <summary>
    /// A public type with public fields and a default constructor, so it can go through the XML
    /// round trips, and marked serializable for the binary one.
    /// </summary>
    [Serializable]
    public class Item
    {
        public string Name;
        public int Count;
    }

    public class UtilsTests
    {
        [Fact]
        public void JsonReaderReadsObjectsAndArrays()
        {
            // Values come back as strings, numbers included, and spaces around the colon and comma
            // are skipped.
            Dictionary<string, string> pair = JsonReader.ParseText("{\"name\": \"bob\" , \"age\": 12}");
            Assert.Equal("bob", pair["name"]);
            Assert.Equal("12", pair["age"]);

            List<Dictionary<string, string>> list = JsonReader.ParseArray("[{\"id\":\"1\"}, {\"id\":\"2\",\"x\":3}]");
            Assert.Equal(new[] { "1", "2" }, list.Select(d => d["id"]));
            Assert.Equal("3", list[1]["x"]);

            // A comma and a closing brace inside a quoted value must not end the value or the
            // object.
            pair = JsonReader.ParseText("{\"a\": \"x, y}\", \"b\": 1}");
            Assert.Equal("x, y}", pair["a"]);
            Assert.Equal("1", pair["b"]);
            Assert.Equal("}", JsonReader.ParseArray("[{\"t\":\"}\"}]")[0]["t"]);
        }

        [Fact]
        public void ObjReaderSplitsPartsAndComputesTangents()
        {
            StringBuilder obj = new StringBuilder("v 0 0 0\nv 1 0 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 0 1\nvn 0 0 1\n");
            // 18001 faces of 3 vertices give 54003 vertices. The first part takes 54000 (18000
            // faces), and the second holds the last face, with its indices restarting at 0.
            for (int i = 0; i < 18001; i++)
            {
                obj.Append("f 1/1/1 2/2/1 3/3/1\r\n");
            }
            Mesh[] parts = new ObjReader().ReadObj(obj.ToString());

            Assert.Equal(new[] { "part_0", "part_1" }, parts.Select(m => m.name));
            Assert.Equal(54000, parts[0].vertices.Length);
            Mesh last = parts[1];
            Assert.Equal(new[] { 0, 1, 2 }, last.triangles);
            Assert.Equal(1f, last.vertices[1].x);
            Assert.Equal(1f, last.uv[2].y);
            Assert.Equal(1f, last.normals[0].z);
            // With u growing along x and the normal along +z, the tangent points along +x with w =
            // 1.
            Vector4 tangent = last.tangents[0];
            Assert.Equal(new[] { 1f, 0f, 0f, 1f }, new[] { tangent.x, tangent.y, tangent.z, tangent.w });

            Mesh quad = new ObjReader().ReadObj("v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nf 1 2 3 4\n")[0];
            // The four-vertex face, with no uv or normal indices, is split as a fan: (0, 1, 2) and
            // (0, 2, 3).
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, quad.triangles);
        }

        [Fact]
        public void XmlPacksToStringAndBytes()
        {
            Item item = new Item { Name = "sword", Count = 3 };
            Item fromString = Packer.UnpackStr<Item>(Packer.PackStr(item));
            Item fromBytes = XMLSerializator.XMLDeserializeFromBytes<Item>(XMLSerializator.XMLSerializeToBytes(item));

            Assert.Equal("sword", fromString.Name);
            Assert.Equal(3, fromBytes.Count);
            // Text that is not XML gives null instead of an exception.
            Assert.Null(Packer.UnpackStr<Item>("not xml"));
        }

        [Fact]
        public void BinaryPacksAndUnpacks()
        {
            byte[] bytes = Packer.Pack(new Item { Name = "shield", Count = 2 });
            Assert.Equal(11, bytes[bytes.Length - 1]); // the stream's MessageEnd record, with no padding after it
            Item item = Packer.Unpack<Item>(bytes);
            Assert.Equal("shield", item.Name);
            Assert.Equal(2, item.Count);
        }

        [Fact]
        public void DumperWritesAndReadsFiles()
        {
            string path = Path.GetTempFileName();
            try
            {
                Assert.True(Dumper.SaveObjectToXML(new Item { Name = "bow", Count = 1 }, path));
                // Failed saves, of a dictionary and to a path under a file, return false, and the
                // file still holds the earlier item, as the load below shows.
                Assert.False(Dumper.SaveObjectToXML(new Dictionary<string, int>(), path));
                Assert.False(Dumper.SaveObjectToXML(new Item(), Path.Combine(path, "item.xml")));
                // A read handle stays open on the file during the load, so loading must open it
                // with sharing that lets other readers in.
                using (File.OpenRead(path))
                {
                    Assert.Equal("bow", Dumper.LoadObjectFromXML<Item>(path).Name);
                }

                Assert.True(Dumper.WriteStringList(new List<string> { "one", "two" }, path));
                Assert.Equal(new[] { "one", "two" }, Dumper.ReadToStringList(path));

                Assert.True(Dumper.WriteByteArray(new byte[] { 1, 2, 3 }, path));
                Assert.Equal(new byte[] { 1, 2, 3 }, Dumper.ReadByteArray(path));
            }
            finally
            {
                File.Delete(path);
            }
            Assert.Null(Dumper.ReadToStringList(path));
            Assert.Null(Dumper.ReadByteArray(path));
        }

        [Fact]
        public void ParcerSplitsAndJoinsCommands()
        {
            List<string> words = Parcer.ParceCommand("move 10 20");
            Assert.Equal(new[] { "move", "10", "20" }, words);
            Assert.Equal(words, Parcer.ParceCommand(Parcer.ListToCommand(words)));
        }

        [Fact]
        public void SingletonSharesOneInstance()
        {
            Assert.NotNull(Singleton<Item>.Instance);
            Assert.Same(Singleton<Item>.Instance, Singleton<Item>.Instance);
        }

        [Fact]
        public void NativeUpdaterCallsBackOnceOrUntilStopped()
        {
            NativeUpdater once = new NativeUpdater();
            int onceCalls = 0;
            float elapsed = 0;
            // Without AutoReset the callback fires once within 400 ms, despite the 50 ms interval,
            // and its argument is expected near 0.05.
            once.AutoReset = false;
            once.StartTimer(0.05f, t => { elapsed = t; onceCalls++; });
            Thread.Sleep(400);
            Assert.Equal(1, onceCalls);
            Assert.InRange(elapsed, 0.03f, 0.4f);

            NativeUpdater repeated = new NativeUpdater();
            int calls = 0;
            repeated.AutoReset = true;
            // The count is raised with Interlocked and read with Volatile, as callbacks may come
            // from a timer thread. The wait allows up to 5 s for three calls.
            repeated.StartTimer(0.02f, t => Interlocked.Increment(ref calls));
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref calls) >= 3, 5000));
            repeated.StopTimer();
            int stopped = Volatile.Read(ref calls);
            Thread.Sleep(200);
            Assert.Equal(stopped, Volatile.Read(ref calls));
        }

        [Fact]
        public void UnityUpdaterCallsBackOnceItsIntervalHasPassed()
        {
            UnityUpdater updater = new GameObject().AddComponent<UnityUpdater>();
            List<float> calls = new List<float>();
            updater.StartTimer(1f, calls.Add);
            // At 0.4 s per update, two updates reach 0.8 s, short of 1 s. The third reaches 1.2 s
            // and calls back once with that value, and the next two add nothing since AutoReset is
            // off.
            Time.deltaTime = 0.4f;
            updater.Update();
            updater.Update();
            Assert.Empty(calls);
            updater.Update();
            updater.Update();
            updater.Update();
            Assert.Equal(new[] { 1.2f }, calls);

            updater.AutoReset = true;
            // Six updates of 0.4 s cover 2.4 s, two whole intervals, so two more calls bring the
            // count to three. The update after StopTimer adds none.
            updater.StartTimer(1f, calls.Add);
            for (int i = 0; i < 6; i++)
            {
                updater.Update();
            }
            updater.StopTimer();
            updater.Update();
            Assert.Equal(3, calls.Count);
        }

        [Fact]
        public void FPSCounterShowsFramesPerSecond()
        {
            FPSCounter counter = new GameObject().AddComponent<FPSCounter>();
            // Five frames of 0.25 s give 4 frames per second. In the stub, OnGUI's label goes to
            // the console, so Console.Out is captured around it and then restored.
            Time.deltaTime = 0.25f;
            for (int i = 0; i < 5; i++)
            {
                counter.SendMessage("Update");
            }
            StringWriter screen = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(screen);
            counter.SendMessage("OnGUI");
            Console.SetOut(console);
            Assert.Equal("FPS: 4", screen.ToString().Trim());
        }
    }
}
