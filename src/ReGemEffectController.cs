/*
 * Drives the visual effects of one gem board: two component pools supply gem explosions, and a
 * reference-counted table of buff effect names decides which single buff overlay is on screen.
 * Buff classes call addBuffEffect and removeBuffEffect in pairs, and these only adjust counts.
 * Each Update then shows the first name with a positive count when nothing is showing, and drops
 * names whose count has fallen to zero or below, ending the overlay if it was the shown one. Init
 * must run before any explosion is created, since explosions read the controller's nextTimeFactor.
 */
using Dorvimex.Core.DataStructures;
using System;
using System.Collections.Generic;
using UnityEngine;
public class ReGemEffectController : MonoBehaviour
{
    private Animator nowBuffEffectAnimator;
    private bool isDestroying;
    public RE_GenericEffectPool normalGemExplositon = new RE_GenericEffectPool();
    public RE_GenericEffectPool specialGemExplositon = new RE_GenericEffectPool();
    /// <summary>
    /// Maps an effect name to its active count in item1 and the action handed to the overlay's
    /// animation-event component in item2.
    /// </summary>
    private Dictionary<string, DorvimexTuple<int, Action>> effectNameDic = new Dictionary<string, DorvimexTuple<int, Action>>();
    private string nowBuffEffectName = string.Empty;
    private ReGemController controller;
    private void Awake()
    {
        this.nowBuffEffectName = string.Empty;
        this.nowBuffEffectAnimator = null;
    }
    public void Init(ReGemController controller)
    {
        this.controller = controller;
    }
    public void setTimeFactor(float timeFactor)
    {
        // Every component listed in allComponent of both pools gets the new factor.
        foreach (RE_GenericEffect effect in normalGemExplositon.allComponent)
        {
            effect.setTimeFactor(timeFactor);
        }
        foreach (RE_GenericEffect effect in specialGemExplositon.allComponent)
        {
            effect.setTimeFactor(timeFactor);
        }
    }

    public void createNormalGemExplosion(Vector3 pos)
    {
        RE_GenericEffect effect = this.normalGemExplositon.getOneComponent();
        effect.transform.position = pos;
        effect.init(controller.nextTimeFactor);
    }
    public void createSpecialGemExplosion(Vector3 pos)
    {
        RE_GenericEffect effect = this.specialGemExplositon.getOneComponent();
        effect.transform.position = pos;
        effect.init(controller.nextTimeFactor);
    }
    public void addBuffEffect(string effectName, Action buffEvent = null)
    {
        if (!effectNameDic.ContainsKey(effectName))
        {
            effectNameDic.Add(effectName, new DorvimexTuple<int, Action>(0, buffEvent));
        }
        // Only the first add for a name stores its action; later adds just count, so two adds need
        // two removes before the name is dropped.
        effectNameDic[effectName].item1++;
    }
    public void removeBuffEffect(string effectName)
    {
        if (effectNameDic.ContainsKey(effectName))
        {
            // Unknown names are ignored; the entry stays until Update sees a count of zero or
            // less, so a name re-added in the same frame keeps showing.
            effectNameDic[effectName].item1--;
        }
    }
    private void Update()
    {
        if (this.effectNameDic.Count > 0)
        {
            string showName = string.Empty;
            Action buffEvent = null;
            List<string> needToDelete = new List<string>();
            foreach (var effectNamePair in effectNameDic)
            {
                if (effectNamePair.Value.item1 > 0)
                {
                    // A new overlay is picked only while none is shown, and Dictionary enumeration
                    // order decides which of several waiting names wins.
                    if (showName == string.Empty && this.nowBuffEffectName == string.Empty)
                    {
                        showName = effectNamePair.Key;
                        buffEvent = effectNamePair.Value.item2;
                    }
                }
                else
                {
                    needToDelete.Add(effectNamePair.Key);
                }
            }
            if (showName != string.Empty)
            {
                // Example: adding A and B in one frame shows one of them; removing that one ends
                // it, and the other appears on the following Update.
                createGemBuffEffect(showName, buffEvent);
            }
            // Removals wait until after the loop because a Dictionary cannot change while being
            // enumerated; a freshly chosen name has a positive count, so it is never in this list.
            foreach (var targetName in needToDelete)
            {
                if (targetName == this.nowBuffEffectName)
                {
                    // Clearing the current name here lets the next Update pick another waiting
                    // name.
                    this.nowBuffEffectAnimator.SetTrigger("End");
                    this.nowBuffEffectAnimator = null;
                    this.nowBuffEffectName = string.Empty;
                }
                effectNameDic.Remove(targetName);
            }
        }
    }
    private void createGemBuffEffect(string effectName, Action buffEvent = null)
    {
        // The prefab is looked up under Resources at PrefabLoader/ plus the name and placed here
        // at local origin and unit scale; nothing in this class destroys it, and the End trigger
        // is the only later call on it.
        GameObject prefab = Resources.Load<GameObject>("PrefabLoader/" + effectName);
        GameObject effect = GameObject.Instantiate(prefab);
        effect.transform.SetParent(this.transform);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        this.nowBuffEffectAnimator = effect.GetComponent<Animator>();
        this.nowBuffEffectName = effectName;
        if (effect.GetComponent<GemBuffEffectAnimationEvent>() != null)
        {
            effect.GetComponent<GemBuffEffectAnimationEvent>().m_specialEvent = buffEvent;
        }
    }
}
