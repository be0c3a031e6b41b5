// Stand-in for the Spine runtime (spine-csharp 3.6 with its MonoGame renderer), which is not here.
// (declarations only, to be filled)
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Spine
{
    public class ExposedList<T> { public T[] Items = new T[0]; public int Count; }
    public class Animation { public string Name; public float Duration; }
    public class SkeletonData { public string Name; public ExposedList<Animation> Animations = new ExposedList<Animation>(); public Animation FindAnimation(string name) => null; }
    public class SkeletonJson { public float Scale = 1; public SkeletonData ReadSkeletonData(string path) => throw new NotImplementedException(); }
    public class Skeleton { public Skeleton(SkeletonData data) { Data = data; } public SkeletonData Data { get; } public float X, Y; public bool FlipX, FlipY; public void UpdateWorldTransform() { } }
    public class AnimationStateData { public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; } public SkeletonData SkeletonData { get; } }
    public class TrackEntry { public int trackIndex; public Animation Animation; public bool IsComplete; public bool Loop; }
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public class AnimationState
    {
        public AnimationState(AnimationStateData data) { Data = data; }
        public AnimationStateData Data { get; }
        public event TrackEntryDelegate Complete;
        public void ClearTracks() { }
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => null;
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop) => null;
        public void Update(float delta) { }
        public bool Apply(Skeleton skeleton) => true;
    }
    public class SkeletonRenderer
    {
        public SkeletonRenderer(GraphicsDevice device) { }
        public bool PremultipliedAlpha { get; set; }
        public void Begin() { }
        public void Draw(Skeleton skeleton) { }
        public void End() { }
    }
}
