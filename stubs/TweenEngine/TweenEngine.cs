// Stand-in for the tween engine (a C# port of Universal Tween Engine), which is not served here.
// It follows the engine's rules: a tween reads its start values when it begins, writes its exact
// target values when it ends, and timelines run their children in sequence or in parallel.
using System;
using System.Collections.Generic;

namespace TweenEngine
{
    /// <summary>Reads and writes the values of one kind of target, per tween type.</summary>
    public interface TweenAccessor
    {
        /// <summary>Fills returnValues with the values of tweenType and returns their count.</summary>
        int getValues(object target, int tweenType, float[] returnValues);
        void setValues(object target, int tweenType, float[] newValues);
    }

    /// <summary>Told when the tween or timeline that holds it completes.</summary>
    public interface TweenCallback
    {
        void onEvent(int type, BaseTween source);
    }

    public static class TweenCallbackType
    {
        /// <summary>The object has played all its repetitions.</summary>
        public const int COMPLETE = 8;
    }

    /// <summary>An easing curve: maps the elapsed part t (0..1) of a tween to its progress.</summary>
    public abstract class TweenEquation
    {
        public abstract float compute(float t);
    }

    /// <summary>Robert Penner's easing equations, with the engine's constants.</summary>
    public static class TweenEquations
    {
        class Equation : TweenEquation
        {
            readonly Func<float, float> f;
            public Equation(Func<float, float> f) { this.f = f; }
            public override float compute(float t) { return f(t); }
        }

        const float PI = (float)Math.PI, S = 1.70158f;

        public static readonly TweenEquation easeNone = new Equation(t => t);
        public static readonly TweenEquation easeInBack = new Equation(t => t * t * ((S + 1) * t - S));
        public static readonly TweenEquation easeOutBack = new Equation(t => { t -= 1; return t * t * ((S + 1) * t + S) + 1; });
        public static readonly TweenEquation easeInSine = new Equation(t => -(float)Math.Cos(t * (PI / 2)) + 1);
        public static readonly TweenEquation easeOutElastic = new Equation(t =>
        {
            if (t == 0) return 0;
            if (t == 1) return 1;
            float p = .3f, s = p / 4;
            return (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * (2 * PI) / p) + 1;
        });
        public static readonly TweenEquation easeInOutElastic = new Equation(t =>
        {
            if (t == 0) return 0;
            if ((t *= 2) == 2) return 1;
            float p = .3f * 1.5f, s = p / 4;
            if (t < 1) return -.5f * ((float)Math.Pow(2, 10 * (t -= 1)) * (float)Math.Sin((t - s) * (2 * PI) / p));
            return (float)Math.Pow(2, -10 * (t -= 1)) * (float)Math.Sin((t - s) * (2 * PI) / p) * .5f + 1;
        });
    }

    /// <summary>
    /// What tweens and timelines share: a delay, a duration that repeats repeatCnt more times with
    /// repeatDelay between, and the clock that plays them. Times are in seconds.
    /// </summary>
    public abstract class BaseTween
    {
        internal float delay, duration, repeatDelay;
        internal int repeatCnt;
        internal bool isYoyo, isInitialized, isFinished, isKilled;
        internal TweenCallback callback;
        // -1 waits out the delay, 2k plays iteration k, 2k+1 waits between iterations k and k+1.
        int phase = -1;
        float time;

        internal float FullDuration { get { return delay + duration * (repeatCnt + 1) + repeatDelay * repeatCnt; } }

        /// <summary>Advances the clock by delta, crossing as many phases as delta covers.</summary>
        internal void update(float delta)
        {
            while (!isFinished && !isKilled)
            {
                float length = phase < 0 ? delay : phase % 2 == 0 ? duration : repeatDelay;
                if (time + delta < length)
                {
                    time += delta;
                    if (phase >= 0 && phase % 2 == 0) updateIteration(phase / 2, time, delta);
                    return;
                }
                delta -= length - time;
                time = 0;
                if (phase < 0)
                {
                    if (!isInitialized) initialize();
                    isInitialized = true;
                    phase = 0;
                }
                else if (phase % 2 == 0)
                {
                    endIteration(phase / 2);
                    if (phase / 2 == repeatCnt)
                    {
                        isFinished = true;
                        if (callback != null) callback.onEvent(TweenCallbackType.COMPLETE, this);
                        return;
                    }
                    phase++;
                }
                else
                {
                    phase++;
                    restartIteration();
                }
            }
        }

        /// <summary>Puts the clock back before the delay and the values back to the start values.</summary>
        internal void forceToStart()
        {
            phase = -1;
            time = 0;
            isFinished = false;
            if (isInitialized) forceStartValues();
        }

        internal bool isReverse(int iteration) { return isYoyo && iteration % 2 == 1; }
        internal virtual void build() { }
        internal virtual void initialize() { }
        internal abstract void updateIteration(int iteration, float time, float delta);
        internal abstract void endIteration(int iteration);
        internal virtual void restartIteration() { }
        internal abstract void forceStartValues();
        internal abstract bool containsTarget(object target);
    }

    /// <summary>Moves one to three values of a target, through its registered accessor.</summary>
    public class Tween : BaseTween
    {
        const int CombinedAttrsLimit = 3;
        static readonly Dictionary<Type, TweenAccessor> registeredAccessors = new Dictionary<Type, TweenAccessor>();
        static int waypointsLimit;

        object targetObj;
        int type, count;
        TweenAccessor accessor;
        TweenEquation equation;
        bool isRelative;
        readonly float[] startValues = new float[CombinedAttrsLimit], targetValues = new float[CombinedAttrsLimit], buffer = new float[CombinedAttrsLimit];
        float[] waypoints, path;
        int waypointsCnt;

        public static void registerAccessor(Type someClass, TweenAccessor defaultAccessor) { registeredAccessors[someClass] = defaultAccessor; }

        /// <summary>Sets how many waypoints a tween can take (none until this is called).</summary>
        public static void setWaypointsLimit(int limit) { waypointsLimit = limit; }

        /// <summary>A tween of the tweenType values of target, over duration seconds.</summary>
        public static Tween to(object target, int tweenType, float duration)
        {
            return new Tween { targetObj = target, type = tweenType, duration = duration, accessor = registeredAccessors[target.GetType()] };
        }

        /// <summary>A tween with no duration, which sets the values once started.</summary>
        public static Tween set(object target, int tweenType) { return to(target, tweenType, 0); }

        public Tween target(float targetValue) { targetValues[0] = targetValue; return this; }
        public Tween target(float targetValue1, float targetValue2) { targetValues[0] = targetValue1; targetValues[1] = targetValue2; return this; }

        /// <summary>A target given as an offset from the start value that the tween reads when it begins.</summary>
        public Tween targetRelative(float targetValue) { isRelative = true; targetValues[0] = targetValue; return this; }

        public Tween ease(TweenEquation easeEquation) { equation = easeEquation; return this; }
        public Tween Delay(float delay) { this.delay += delay; return this; }

        /// <summary>Plays count more times after the first, going back and forth.</summary>
        public Tween repeatYoyo(int count, float delay) { repeatCnt = count; repeatDelay = delay; isYoyo = true; return this; }

        /// <summary>Adds a point of the Catmull-Rom path that the tween follows to its target.</summary>
        public Tween waypoint(float targetValue1, float targetValue2)
        {
            if (waypoints == null)
            {
                waypoints = new float[waypointsLimit * 2];
                path = new float[waypointsLimit + 2];
            }
            waypoints[waypointsCnt * 2] = targetValue1;
            waypoints[waypointsCnt * 2 + 1] = targetValue2;
            waypointsCnt++;
            return this;
        }

        public Tween start(TweenManager manager) { manager.add(this); return this; }

        internal override void initialize()
        {
            count = accessor.getValues(targetObj, type, startValues);
            if (isRelative)
                for (int i = 0; i < count; i++) targetValues[i] += startValues[i];
        }

        internal override void updateIteration(int iteration, float time, float delta)
        {
            float t = equation.compute((isReverse(iteration) ? duration - time : time) / duration);
            for (int i = 0; i < count; i++)
            {
                if (waypointsCnt == 0)
                {
                    buffer[i] = startValues[i] + t * (targetValues[i] - startValues[i]);
                    continue;
                }
                path[0] = startValues[i];
                path[waypointsCnt + 1] = targetValues[i];
                for (int w = 0; w < waypointsCnt; w++) path[w + 1] = waypoints[w * 2 + i];
                buffer[i] = catmullRom(t, path, waypointsCnt + 2);
            }
            accessor.setValues(targetObj, type, buffer);
        }

        /// <summary>Writes the target values themselves (the start values after a backward yoyo).</summary>
        internal override void endIteration(int iteration)
        {
            accessor.setValues(targetObj, type, isReverse(iteration) ? startValues : targetValues);
        }

        internal override void forceStartValues() { accessor.setValues(targetObj, type, startValues); }
        internal override bool containsTarget(object target) { return targetObj == target; }

        static float catmullRom(float t, float[] points, int pointsCnt)
        {
            int segment = Math.Min(Math.Max((int)Math.Floor((pointsCnt - 1) * t), 0), pointsCnt - 2);
            t = t * (pointsCnt - 1) - segment;
            if (segment == 0) return catmullRomSpline(points[0], points[0], points[1], points[2], t);
            if (segment == pointsCnt - 2) return catmullRomSpline(points[pointsCnt - 3], points[pointsCnt - 2], points[pointsCnt - 1], points[pointsCnt - 1], t);
            return catmullRomSpline(points[segment - 1], points[segment], points[segment + 1], points[segment + 2], t);
        }

        static float catmullRomSpline(float a, float b, float c, float d, float t)
        {
            float t1 = (c - a) * 0.5f, t2 = (d - b) * 0.5f;
            float h1 = 2 * t * t * t - 3 * t * t + 1, h2 = -2 * t * t * t + 3 * t * t;
            float h3 = t * t * t - 2 * t * t + t, h4 = t * t * t - t * t;
            return b * h1 + c * h2 + t1 * h3 + t2 * h4;
        }
    }

    /// <summary>
    /// Plays tweens and nested timelines one after another (sequence) or together (parallel).
    /// The calls of a chain all go to the root; begin and end move the place where push adds.
    /// </summary>
    public class Timeline : BaseTween
    {
        readonly List<BaseTween> children = new List<BaseTween>();
        readonly bool isSequence;
        Timeline current, parent;

        Timeline(bool isSequence) { this.isSequence = isSequence; current = this; }

        public static Timeline createSequence() { return new Timeline(true); }
        public static Timeline createParallel() { return new Timeline(false); }
        public Timeline beginSequence() { return begin(new Timeline(true)); }
        public Timeline beginParallel() { return begin(new Timeline(false)); }

        Timeline begin(Timeline timeline)
        {
            timeline.parent = current;
            current.children.Add(timeline);
            current = timeline;
            return this;
        }

        public Timeline push(Tween tween) { current.children.Add(tween); return this; }

        /// <summary>Closes the timeline opened last and returns the root.</summary>
        public Timeline end() { current = current.parent; return this; }

        public Timeline Delay(float delay) { this.delay += delay; return this; }

        /// <summary>Plays count more times after the first, each time from the start values.</summary>
        public Timeline repeat(int count, float delay) { repeatCnt = count; repeatDelay = delay; return this; }

        public Timeline setCallback(TweenCallback callback) { this.callback = callback; return this; }
        public Timeline start(TweenManager manager) { build(); manager.add(this); return this; }

        /// <summary>Works out the duration; in a sequence each child waits for the ones before it.</summary>
        internal override void build()
        {
            duration = 0;
            foreach (BaseTween child in children)
            {
                child.build();
                float full = child.FullDuration;
                if (isSequence)
                {
                    child.delay += duration;
                    duration += full;
                }
                else
                    duration = Math.Max(duration, full);
            }
        }

        internal override void updateIteration(int iteration, float time, float delta)
        {
            foreach (BaseTween child in children) child.update(delta);
        }

        internal override void endIteration(int iteration)
        {
            foreach (BaseTween child in children) child.update(float.PositiveInfinity);
        }

        internal override void restartIteration() { forceStartValues(); }

        internal override void forceStartValues()
        {
            for (int i = children.Count - 1; i >= 0; i--) children[i].forceToStart();
        }

        internal override bool containsTarget(object target) { return children.Exists(c => c.containsTarget(target)); }
    }

    /// <summary>Plays the started tweens and timelines, and drops them when they finish or are killed.</summary>
    public class TweenManager
    {
        readonly List<BaseTween> objects = new List<BaseTween>();

        // The game also starts tweens from the UI thread (a rewarded video's coins), so the list
        // is used under its lock.
        internal void add(BaseTween tween) { lock (objects) objects.Add(tween); }

        /// <summary>Advances everything by delta seconds.</summary>
        public void update(float delta)
        {
            lock (objects)
            {
                foreach (BaseTween tween in objects.ToArray())
                    if (!tween.isKilled) tween.update(delta);
                objects.RemoveAll(t => t.isFinished);
            }
        }

        /// <summary>Stops, at once and with no callback, every tween of target and every timeline that holds one.</summary>
        public void killTarget(object target)
        {
            lock (objects) objects.RemoveAll(t => t.containsTarget(target) && (t.isKilled = true));
        }
    }
}
