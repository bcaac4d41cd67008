// Stands in for the Spine runtime (namespace Spine): skeleton data, animations with their keyed events, and AnimationState tracks.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        /// <summary>The events keyed in the animation (what Spine's event timeline holds).</summary>
        public List<Event> Events { get; }
        public Animation(string name, float duration, params Event[] events) { Name = name; Duration = duration; Events = new List<Event>(events); }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();
        public Animation FindAnimation(string name) => Animations.Find(a => a.Name == name);
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        internal bool started;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        /// <summary>
        /// Only Start and keyed Event are raised here. The Spine runtime's AnimationState also
        /// raises Interrupt, End, Dispose and Complete, so handlers on those never run.
        /// </summary>
        public event TrackEntryDelegate Start;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;

        /// <summary>Replaces the track's animation; its Start is raised on the next Update.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var a = data?.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, Animation = a, Loop = loop };
        }

        /// <summary>Advances every track, raising Start and the keyed events passed.</summary>
        public void Update(float delta)
        {
            foreach (var e in new List<TrackEntry>(tracks.Values))
            {
                if (!e.started) { e.started = true; Start?.Invoke(e); }
                float d = Math.Max(e.Animation.Duration, 1e-3f), prev = e.TrackTime, now = prev + delta;
                e.TrackTime = now;
                for (float cycle = (float)Math.Floor(prev / d) * d; cycle <= now; cycle += d)
                {
                    if (cycle > 0 && !e.Loop) break;
                    foreach (var ev in e.Animation.Events)
                        if (cycle + ev.Time >= prev && cycle + ev.Time < now) Event?.Invoke(e, ev);
                }
            }
        }
    }
}
