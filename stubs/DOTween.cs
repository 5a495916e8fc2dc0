// Stand-in for DOTween (DG.Tweening): a position shake on a transform, completing a transform's tweens,
// and a virtual float tween that calls back every frame.
using System;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback<T>(T value);

    public class Tweener : MonoBehaviour
    {
        internal float duration, elapsed;
        internal Action<float> apply;

        private void Update()
        {
            elapsed += Time.deltaTime;
            Complete(Mathf.Clamp01(elapsed / duration));
        }

        internal void Complete(float t = 1)
        {
            apply(t);
            if (t >= 1)
            {
                enabled = false;
                Destroy(this);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onUpdate)
        {
            var holder = GameObject.Find("[DOTween]") ?? new GameObject("[DOTween]");
            var tween = holder.AddComponent<Tweener>();
            tween.duration = duration;
            tween.apply = t => onUpdate(from + (to - from) * t);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOComplete(this Transform target)
        {
            var running = target.gameObject.components.OfType<Tweener>().Where(t => t.enabled).ToArray();
            foreach (var tween in running)
            {
                tween.Complete();
            }
            return running.Length;
        }

        /// <summary>
        /// vibrato, randomness and snapping are ignored here, and each frame takes a uniform random
        /// offset up to the current strength; DOTween uses those three to shape the shake.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            var tween = target.gameObject.AddComponent<Tweener>();
            tween.duration = duration;
            var last = Vector3.zero;
            tween.apply = t =>
            {
                var reach = t >= 1 ? 0 : strength * (fadeOut ? 1 - t : 1);
                var next = new Vector3(UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach), UnityEngine.Random.Range(-reach, reach));
                target.position += next - last;
                last = next;
            };
            return tween;
        }
    }
}
