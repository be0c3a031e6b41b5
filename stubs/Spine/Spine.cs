// Stand-in for the Spine runtime (spine-csharp 3.6 with its MonoGame renderer), which is not here.
// A skeleton has no bones, slots or atlas: its JSON file holds only its animations, by name with a
// duration, and the renderer draws nothing. AnimationState plays the animations on their tracks
// and raises Complete at the end of a non-looping animation and at the end of each loop.
// There is no Spine.Timeline: the game imports this namespace beside TweenEngine's Timeline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Microsoft.Xna.Framework.Graphics;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];

        internal void Add(T item)
        {
            Array.Resize(ref Items, Items.Length + 1);
            Items[Items.Length - 1] = item;
        }
    }

    public class Animation
    {
        internal string name;
        internal float duration;
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations = new ExposedList<Animation>();

        internal Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in Animations.Items)
                if (animation.name == animationName) return animation;
            return null;
        }
    }

    /// <summary>Reads {"animations": {"name": {"duration": seconds}, ...}}, keeping the file's order.</summary>
    public class SkeletonJson
    {
        public SkeletonData ReadSkeletonData(string path)
        {
            SkeletonData skeletonData = new SkeletonData();
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty animation in document.RootElement.GetProperty("animations").EnumerateObject())
                    skeletonData.Animations.Add(new Animation { name = animation.Name, duration = animation.Value.GetProperty("duration").GetSingle() });
            }
            return skeletonData;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }
        public float X { get; set; }
        public float Y { get; set; }
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }
        /// <summary>Poses the bones; this skeleton has none.</summary>
        public void UpdateWorldTransform() { }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
        public SkeletonData SkeletonData { get; }
    }

    public class TrackEntry
    {
        public int trackIndex;
        internal Animation animation;
        internal float trackTime;
        public bool Loop { get; internal set; }
        /// <summary>True once the track time has reached the animation's duration (in every later loop too).</summary>
        public bool IsComplete { get { return trackTime >= animation.duration; } }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data) { Data = data; }
        public AnimationStateData Data { get; }
        public event TrackEntryDelegate Complete;

        public void ClearTracks()
        {
            tracks.Clear();
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry { trackIndex = trackIndex, animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>
        /// Advances every track by delta seconds. Complete is raised once when a non-looping
        /// animation reaches its end (it then holds there) and once for each loop that ends. An
        /// entry that a handler replaces or clears is not advanced further.
        /// </summary>
        public void Update(float delta)
        {
            foreach (TrackEntry entry in tracks.ToArray())
            {
                if (entry == null || tracks.Count <= entry.trackIndex || tracks[entry.trackIndex] != entry) continue;
                float last = entry.trackTime, duration = entry.animation.duration;
                entry.trackTime += delta;
                bool complete = entry.Loop
                    ? duration == 0 || (int)(entry.trackTime / duration) > (int)(last / duration)
                    : last < duration && entry.trackTime >= duration;
                if (complete && Complete != null) Complete(entry);
            }
        }

        /// <summary>Poses the skeleton for the current track times; returns whether any track is playing.</summary>
        public bool Apply(Skeleton skeleton)
        {
            return tracks.Exists(entry => entry != null);
        }
    }

    /// <summary>Draws skeletons in its own batch; these have no attachments, so nothing is drawn.</summary>
    public class SkeletonRenderer
    {
        public SkeletonRenderer(GraphicsDevice device) { }
        public bool PremultipliedAlpha { get; set; }
        public void Begin() { }
        public void Draw(Skeleton skeleton) { }
        public void End() { }
    }
}
