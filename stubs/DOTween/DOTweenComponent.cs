// Stand-in for DOTween, written for this project: the hidden "[DOTween]" object's behaviour, which steps
// every running tween by Time.deltaTime in the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var holder = new GameObject("[DOTween]");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        // Kills, without completing them, the tweens whose target is target.
        internal static int Kill(object target)
        {
            if (instance == null)
            {
                return 0;
            }
            return instance.tweens.RemoveAll(tween =>
            {
                if (tween.target != target)
                {
                    return false;
                }
                tween.killed = true;
                return true;
            });
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            // A snapshot: callbacks may start or kill tweens; new ones first step next frame.
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || !tween.Step(deltaTime))
                {
                    continue;
                }
                tween.killed = true;
                tweens.Remove(tween);
                if (tween.completed && tween.onComplete != null)
                {
                    try
                    {
                        tween.onComplete();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("DOTween: an OnComplete callback failed: " + e);
                    }
                }
            }
        }
    }
}
