// Stand-in for the animation service (Spine runtime): skeletons record their skin; animations run a fixed time, no drawing.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
    }

    public class Animation
    {
        public string Name { get; }
        public Animation(string name) { Name = name; }
    }

    public class Skeleton
    {
        readonly SkeletonDataAsset data;
        public Skeleton(SkeletonDataAsset data) { this.data = data; }

        /// <summary>The skin set last (null before any).</summary>
        public Skin Skin { get; private set; }

        /// <summary>Throws (like Spine) when the data asset lists skins and this is not one of them.</summary>
        public void SetSkin(string skinName)
        {
            if (!(data is null) && data.skinNames.Count > 0 && !data.skinNames.Contains(skinName))
                throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            Skin = new Skin(skinName);
        }
    }

    public class TrackEntry
    {
        /// <summary>Stand-in: every animation lasts this long (seconds of game time).</summary>
        public const float Duration = 1f;
        internal bool ended;
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        /// <summary>Raised once when a non-looping animation has run its time.</summary>
        public event TrackEntryDelegate End;

        readonly SkeletonDataAsset data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonDataAsset data) { this.data = data; }

        /// <summary>Throws ArgumentException for an animation the data asset lacks.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (data is null || !data.animationNames.Contains(animationName))
                throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }

        public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

        public void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                entry.TrackTime += delta;
                if (!entry.Loop && !entry.ended && entry.TrackTime >= TrackEntry.Duration)
                {
                    entry.ended = true;
                    End?.Invoke(entry);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Stand-in: the names of a skeleton's animations and skins.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public readonly List<string> animationNames = new List<string>();
        public readonly List<string> skinNames = new List<string>();

        public static SkeletonDataAsset Create(string name, string[] animations, string[] skins = null)
        {
            var asset = new SkeletonDataAsset { name = name };
            if (animations != null) asset.animationNames.AddRange(animations);
            if (skins != null) asset.skinNames.AddRange(skins);
            return asset;
        }
    }

    /// <summary>A skeleton in the world; its animation state runs in Update.</summary>
    /// <summary>The skeleton and state are built on Awake or first use (again once a data asset is set, if there was none).</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        /// <summary>Whether AnimationName sets a looping animation.</summary>
        public bool loop;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] Spine.AnimationState animationState;
        [NonSerialized] bool builtWithData;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public Spine.AnimationState AnimationState { get { Initialize(false); return animationState; } }
        public Spine.AnimationState state { get { return AnimationState; } }

        /// <summary>The animation on track 0; setting it sets that animation (looping when loop is true), unless it already plays so.</summary>
        public string AnimationName
        {
            get { TrackEntry e = AnimationState.GetCurrent(0); return e == null ? null : e.Animation.Name; }
            set
            {
                TrackEntry e = AnimationState.GetCurrent(0);
                if (e != null && e.Animation.Name == value && e.Loop == loop) return;
                if (string.IsNullOrEmpty(value)) AnimationState.ClearTrack(0);
                else AnimationState.SetAnimation(0, value, loop);
            }
        }

        public void Initialize(bool overwrite)
        {
            if (!(skeleton is null) && !overwrite && (builtWithData || skeletonDataAsset is null)) return;
            builtWithData = !(skeletonDataAsset is null);
            skeleton = new Skeleton(skeletonDataAsset);
            animationState = new Spine.AnimationState(skeletonDataAsset);
        }

        void Awake() { Initialize(false); }
        void Update() { if (!(animationState is null)) animationState.Update(Time.deltaTime); }
    }

    /// <summary>A skeleton on the UI; its animation state runs in Update.</summary>
    public class SkeletonGraphic : UnityEngine.UI.Graphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] Spine.AnimationState animationState;
        [NonSerialized] bool builtWithData;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public Spine.AnimationState AnimationState { get { Initialize(false); return animationState; } }

        /// <summary>Drops the skeleton and its state; the next use (or Initialize) builds them from skeletonDataAsset.</summary>
        public void Clear() { skeleton = null; animationState = null; }

        public void Initialize(bool overwrite)
        {
            if (!(skeleton is null) && !overwrite && (builtWithData || skeletonDataAsset is null)) return;
            builtWithData = !(skeletonDataAsset is null);
            skeleton = new Skeleton(skeletonDataAsset);
            animationState = new Spine.AnimationState(skeletonDataAsset);
        }

        void Awake() { Initialize(false); }
        void Update() { if (!(animationState is null)) animationState.Update(Time.deltaTime); }
    }
}
