/*
 * Plays a rank-up success or failure animation and hands the server response back when it
 * finishes. Show localizes child text on its first call only, sets the Animator's isSuccess flag,
 * and points each EndStateBehavior's m_onEnd at OnAnimationEnd. When that fires, the stored
 * response goes to the caller's callback and the object is then destroyed through UI_PrefabLoader.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Photon.Operations;

[RequireComponent(typeof(Animator))]

public class Sigil_RankUp_Result : MonoBehaviour {


    Action<SigilRankUpResponse> onAnimationEndCallback;
    private SigilRankUpResponse response;

    private bool isInit = false;

    public void Show(bool isSuccess, SigilRankUpResponse response, Action<SigilRankUpResponse> onAnimationEndCallback)
    {

        if (!isInit)
        {
            isInit = true;
            // The true argument includes inactive children, so text under hidden branches is
            // localized too.
            var UIObj = gameObject.GetComponentsInChildren<IReplaceTextByLocalization>(true);
            foreach (IReplaceTextByLocalization obj in UIObj)
            {
                if (obj != null)
                    obj.replaceText();
            }
        }

        GetComponent<Animator>().SetBool("isSuccess", isSuccess);
        var smbs = GetComponent<Animator>().GetBehaviours<EndStateBehavior>();
        foreach (var smb in smbs)
        {
            smb.m_onEnd = OnAnimationEnd;
        }

        this.response = response;
        this.onAnimationEndCallback = onAnimationEndCallback;
        
        return;
    }

    public void OnAnimationEnd()
    {
        if (onAnimationEndCallback != null)
            onAnimationEndCallback.Invoke(response);

        // Destruction comes after the callback, so the callback still runs while this object
        // exists.
        UI_PrefabLoader.DestroyGameObject(gameObject);
    }

}
