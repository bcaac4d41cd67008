// Stands in for spine-unity (namespace Spine.Unity): SkeletonDataAsset and the SkeletonAnimation component that plays it.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        /// <summary>The data the exported skeleton files give (set by whoever makes the asset).</summary>
        public SkeletonData skeletonData;
        public SkeletonData GetSkeletonData(bool quiet) => skeletonData;
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        public bool loop;
        [SerializeField] string _animationName;
        [NonSerialized] public Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { Initialize(); return state; } }

        /// <summary>Plays the named animation on track 0.</summary>
        public string AnimationName
        {
            get => state?.GetCurrent(0)?.Animation.Name ?? _animationName;
            set { _animationName = value; if (state != null) state.SetAnimation(0, value, loop); else Initialize(); }
        }

        void Awake() => Initialize();

        public void Initialize()
        {
            if (state != null) return;
            state = skeletonDataAsset == null ? null : new Spine.AnimationState(skeletonDataAsset.GetSkeletonData(false));
            if (state == null) return;
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        void Update() => state?.Update(Time.deltaTime * timeScale);
    }
}
