// Stand-in for the tween engine (a C# port of Universal Tween Engine), which is not served here.
// (declarations only, to be filled)
using System;

namespace TweenEngine
{
    public interface TweenAccessor { int getValues(object target, int tweenType, float[] returnValues); void setValues(object target, int tweenType, float[] newValues); }
    public interface TweenCallback { void onEvent(int type, BaseTween source); }
    public static class TweenCallbackType { public const int BEGIN = 1, START = 2, END = 4, COMPLETE = 8, BACK_BEGIN = 16, BACK_START = 32, BACK_END = 64, BACK_COMPLETE = 128, ANY_FORWARD = 15, ANY_BACKWARD = 240, ANY = 255; }
    public abstract class TweenEquation { public abstract float compute(float t); }
    public static class TweenEquations
    {
        class Eq : TweenEquation { readonly Func<float, float> f; public Eq(Func<float, float> f) { this.f = f; } public override float compute(float t) => f(t); }
        public static readonly TweenEquation easeNone = new Eq(t => t), easeOutBack = new Eq(t => t), easeInBack = new Eq(t => t), easeInSine = new Eq(t => t), easeOutElastic = new Eq(t => t), easeInOutElastic = new Eq(t => t);
    }
    public abstract class BaseTween { }
    public class Tween : BaseTween
    {
        public static void registerAccessor(Type someClass, TweenAccessor defaultAccessor) { }
        public static void setWaypointsLimit(int limit) { }
        public static Tween to(object target, int tweenType, float duration) => new Tween();
        public static Tween set(object target, int tweenType) => new Tween();
        public Tween target(float targetValue) => this;
        public Tween target(float targetValue1, float targetValue2) => this;
        public Tween targetRelative(float targetValue) => this;
        public Tween ease(TweenEquation easeEquation) => this;
        public Tween Delay(float delay) => this;
        public Tween repeatYoyo(int count, float delay) => this;
        public Tween repeat(int count, float delay) => this;
        public Tween waypoint(float targetValue1, float targetValue2) => this;
        public Tween setCallback(TweenCallback callback) => this;
        public Tween start(TweenManager manager) => this;
    }
    public class Timeline : BaseTween
    {
        public static Timeline createSequence() => new Timeline();
        public static Timeline createParallel() => new Timeline();
        public Timeline beginSequence() => this;
        public Timeline beginParallel() => this;
        public Timeline push(Tween tween) => this;
        public Timeline push(Timeline timeline) => this;
        public Timeline end() => this;
        public Timeline Delay(float delay) => this;
        public Timeline repeat(int count, float delay) => this;
        public Timeline repeatYoyo(int count, float delay) => this;
        public Timeline setCallback(TweenCallback callback) => this;
        public Timeline start(TweenManager manager) => this;
    }
    public class TweenManager
    {
        public void update(float delta) { }
        public void killTarget(object target) { }
    }
}
