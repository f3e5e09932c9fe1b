// Stand-in for the Windows Media Player ActiveX control (AxWMPLib) and the WMPLib types that
// MusicLister uses. It plays no sound: it keeps the URL, the play state and the settings, and
// writes one line to standard output when it starts or stops playing.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WMPLib
{
	public enum WMPPlayState { wmppsUndefined, wmppsStopped, wmppsPaused, wmppsPlaying }

	public interface IWMPSettings
	{
		bool autoStart { get; set; }
	}

	public interface IWMPControls
	{
		void play();
		void stop();
	}
}

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : Control, ISupportInitialize, WMPLib.IWMPSettings, WMPLib.IWMPControls
	{
		private WMPLib.WMPPlayState state = WMPLib.WMPPlayState.wmppsUndefined;

		public AxHost.State OcxState { get; set; }

		public bool autoStart { get; set; }

		public WMPLib.IWMPSettings settings { get { return this; } }

		public WMPLib.IWMPControls Ctlcontrols { get { return this; } }

		public WMPLib.WMPPlayState playState { get { return state; } }

		public string URL { get; set; } = "";

		public void play()
		{
			if(URL == "") return;
			state = WMPLib.WMPPlayState.wmppsPlaying;
			Console.WriteLine("Media player: playing " + URL);
		}

		public void stop()
		{
			state = WMPLib.WMPPlayState.wmppsStopped;
			Console.WriteLine("Media player: stopped " + URL);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}
