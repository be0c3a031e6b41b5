using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Shared
{
    /// <summary>
    /// The game's sounds and music, by name. Sounds are the .wav files in Content/Sounds and music
    /// the .ogg files in Content/Music. A sound plays only while the sound setting
    /// (MainPage.settingArray[0]) is On (0), and music only while the music setting
    /// (MainPage.settingArray[1]) is On.
    /// </summary>
    public static class AudioManager
    {
        static readonly Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        static readonly Dictionary<string, Song> songs = new Dictionary<string, Song>();

        /// <summary>Loads every sound once; a later call keeps what is loaded.</summary>
        public static void LoadSounds(ContentManager content)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, content.RootDirectory, "Sounds"), "*.wav"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (!sounds.ContainsKey(name))
                    using (Stream stream = File.OpenRead(file))
                        sounds[name] = SoundEffect.FromStream(stream);
            }
        }

        public static void LoadMusic(ContentManager content)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, content.RootDirectory, "Music"), "*.ogg"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (!songs.ContainsKey(name))
                    songs[name] = Song.FromUri(name, new Uri(file));
            }
        }

        public static void PlaySound(string name)
        {
            if (MainPage.settingArray[0] == 0)
                sounds[name].Play();
        }

        /// <summary>A longer effect, such as the big bomb's, played like a sound.</summary>
        public static void PlayEffect(string name)
        {
            PlaySound(name);
        }

        public static void PlayMusic(string name, bool loop)
        {
            if (MainPage.settingArray[1] == 0)
            {
                MediaPlayer.IsRepeating = loop;
                MediaPlayer.Play(songs[name]);
            }
        }

        public static void StopMusic()
        {
            MediaPlayer.Stop();
        }
    }
}
