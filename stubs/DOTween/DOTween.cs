// 대역(stand-in): DOTween 트윈 라이브러리의 작은 대체. DOLocalMove는 SetSpeedBased와 함께
// 주어진 속도(초당 단위)로 게임 시간 동안 직선으로 옮기고, WaitForCompletion은 도착할 때까지 기다린다.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public class Tweener
    {
        readonly Transform target;
        readonly Vector3 to;
        readonly float value;
        Vector3 from;
        double start;
        bool speedBased;
        internal bool complete;

        internal Tweener(Transform target, Vector3 to, float value)
        {
            this.target = target;
            this.to = to;
            this.value = value;
            from = target.localPosition;
            start = -1;
            Engine.tweens.Add(Step);
        }

        public Tweener SetSpeedBased() { speedBased = true; return this; }
        /// <summary>
        /// The ease is ignored here and motion is always linear, whereas DOTween applies the given
        /// ease, OutQuad by default.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }
        public CustomYieldInstruction WaitForCompletion() { return new Completion(this); }

        // 한 프레임: 진행률만큼 옮긴다. 끝나면 false.
        bool Step()
        {
            if (start < 0) start = Engine.time;
            float dx = to.x - from.x, dy = to.y - from.y, dz = to.z - from.z;
            double duration = speedBased ? Math.Sqrt(dx * dx + dy * dy + dz * dz) / value : value;
            float t = duration <= 0 ? 1 : (float)Math.Min(1, (Engine.time - start) / duration);
            target.localPosition = new Vector3(from.x + dx * t, from.y + dy * t, from.z + dz * t);
            complete = t >= 1;
            return !complete;
        }

        class Completion : CustomYieldInstruction
        {
            readonly Tweener tween;
            public Completion(Tweener tween) { this.tween = tween; }
            public override bool keepWaiting { get { return !tween.complete; } }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }
    }
}
