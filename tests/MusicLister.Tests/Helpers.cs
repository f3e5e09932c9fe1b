using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MusicLister.Tests
{
	static class Helpers
	{
		static Helpers()
		{
			// The program loads its pictures and runs id3tag.exe from the current folder.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			// A control used from a thread other than its own throws, as under the .NET debugger.
			Control.CheckForIllegalCrossThreadCalls = true;
			Thread store = new Thread(() => global::store.Program.Main(new[] {"8089"}));
			store.IsBackground = true;
			store.Start();
			WaitFor(() => { try { WebRequest.Create("http://localhost:8089/image/stars").GetResponse().Close(); return true; } catch(WebException) { return false; } });
		}

		public static void Init() { }

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static void Click(object o, string handler)
		{
			o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] {null, EventArgs.Empty});
		}

		// Pumps events until done() holds, for at most ten seconds.
		public static void WaitFor(Func<bool> done)
		{
			for(int i = 0; i < 200 && !done(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Assert.True(done());
		}

		// Runs answer on the next modal dialog that opens.
		public static void Answer(Action<Form> answer)
		{
			EventHandler idle = null;
			idle = (s, e) =>
			{
				foreach(Form f in Application.OpenForms)
					if(f.Modal)
					{
						Application.Idle -= idle;
						answer(f);
						return;
					}
			};
			Application.Idle += idle;
		}

		// An MP3 file of a few bytes of audio followed by an ID3v1 tag.
		public static void WriteMp3(string path, string title, string artist, string album, string year, string comment, byte genre)
		{
			MemoryStream m = new MemoryStream();
			m.Write(new byte[64], 0, 64);
			foreach(var field in new[] {Tuple.Create("TAG", 3), Tuple.Create(title, 30), Tuple.Create(artist, 30),
				Tuple.Create(album, 30), Tuple.Create(year, 4), Tuple.Create(comment, 30)})
				m.Write(System.Text.Encoding.ASCII.GetBytes(field.Item1.PadRight(field.Item2, '\0')), 0, field.Item2);
			m.WriteByte(genre);
			File.WriteAllBytes(path, m.ToArray());
		}
	}
}
