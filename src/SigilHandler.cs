/*
 * Fills the sigil slots on the hero info page and forwards slot clicks. Initialize stores one
 * click callback and hands onSigilClick to every slot. Renew matches each slot to the hero's sigil
 * by the slot's sigilPos key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dorvimex.Game.Entity;

//5 sigil handler on hero info panel
public class SigilHandler : MonoBehaviour {

    public List<SingleSigil> sigilList = new List<SingleSigil>();
    public Action<SingleSigil> singleOnClick;

    public void Initialize(Action<SingleSigil> singleOnClick)
    {
        this.singleOnClick = singleOnClick;
        initChilds();
    }

    private void initChilds()
    {
        foreach (SingleSigil item in sigilList)
        {
            item.init(onSigilClick);
        }
    }

    public void Renew(HeroDBEntity hero)
    {
        if (hero == null)
        {
            return;
        }
        foreach (SingleSigil item in sigilList)
        {
            // A slot whose position has no sigil gets a null item, which hides its sigil object.
            if (hero.sigilDic.ContainsKey(item.sigilPos))
            {
                item.setParameter(hero, hero.sigilDic[item.sigilPos]);
            }
            else
            {
                item.setParameter(hero);
            }
        }
    }

    private void onSigilClick(SingleSigil obj)
    {
        if (singleOnClick != null)
        {
            singleOnClick(obj);
        }
    }
}
