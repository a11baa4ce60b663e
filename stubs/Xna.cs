// Stand-in for the Windows Phone 7.1 SDK: the XNA parts the app uses (FrameworkDispatcher, TitleContainer, Audio, Media).
using System;
using System.Globalization;
using System.IO;
using Microsoft.Phone;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        /// <summary>
        /// Empty here, unlike XNA, where it dispatches pending audio and media events.
        /// </summary>
        public static void Update() { }
    }

    // The app's content files, shipped beside it.
    public static class TitleContainer
    {
        public static Stream OpenStream(string name) { return File.OpenRead(Device.ContentPath(name)); }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public sealed class SoundEffect
    {
        string name;
        /// <summary>
        /// Reads no data from the stream, unlike XNA, which loads wave audio from it.
        /// </summary>
        public static SoundEffect FromStream(Stream stream)
        {
            var file = stream as FileStream;
            return new SoundEffect { name = file == null ? "stream" : Path.GetRelativePath(AppContext.BaseDirectory, file.Name) };
        }
        public SoundEffectInstance CreateInstance() { return new SoundEffectInstance(name); }
    }

    public sealed class SoundEffectInstance
    {
        readonly string name;
        internal SoundEffectInstance(string name) { this.name = name; }
        public float Volume { get; set; } = 1;
        public bool IsLooped { get; set; }
        /// <summary>
        /// Only logs, where XNA plays the sound.
        /// </summary>
        public void Play() { Device.Log("sound: " + name + " " + Volume.ToString(CultureInfo.InvariantCulture) + (IsLooped ? " looped" : "")); }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing, Paused }

    public sealed class Song
    {
        internal string Name;
        public static Song FromUri(string name, Uri uri)
        {
            if (!File.Exists(Device.ContentPath(uri.OriginalString))) throw new FileNotFoundException(uri.OriginalString);
            return new Song { Name = uri.OriginalString };
        }
    }

    public static class MediaPlayer
    {
        public static MediaState State { get; internal set; }
        public static bool IsRepeating { get; set; }
        public static float Volume { get; set; } = 1;
        public static void Play(Song song)
        {
            State = MediaState.Playing;
            Device.Log("music: " + song.Name + " " + Volume.ToString(CultureInfo.InvariantCulture) + (IsRepeating ? " repeating" : ""));
        }
    }
}
