/*
 * Timed rock gem that counts down on each update, fills its skill image as time runs out, and
 * starts its own destruction once the timer passes zero. It cannot join lines and ignores fever.
 * totalTime and curTime are protobuf members, so the countdown progress is part of the serialized
 * data.
 */
using UnityEngine;
using ProtoBuf;
using Dorvimex.Core.DataStructures;

[ProtoContract]
public class TimeRock_ReGemFunc : ReGemFuncBase
{
    [ProtoMember(80)] float totalTime;
    [ProtoMember(90)] float curTime;


    public TimeRock_ReGemFunc()
    {

    }
    public TimeRock_ReGemFunc(ReGemContainer _gemContainer, float totalTime) : base(_gemContainer)
    {
        //Init TimeRock variablesets
        this.curTime = totalTime;
        this.totalTime = totalTime;

        //Init Grandparent class variables
        _gemFuncType = RG_GemFuncType.TimeRock_ReGemFunc;
        _destroyRule = RG_GemDestroyRule.InstantAll;
        _comboTextRule = RG_ComboTextRule.None;
    }

    /* @Override */
    public override void setPic()
    {
        base.setPic();
        if(gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one;
            gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = (Vector2.one * 90f); //fix size

            gemContainer.imgGem.sprite = gemContainer.parentController.SPRITE_TIME_ROCK_GEM;
            gemContainer.imgMask.sprite = gemContainer.parentController.SPRITE_TIME_ROCK_GEM;
            gemContainer.imgSkill.sprite = gemContainer.parentController.SPRITE_TIME_ROCK_SKILL;
        }
    }

    /* @Override */
    public override void syncUpdate(float deltaTime)
    {
        // Worked case: totalTime 10 with 4 seconds elapsed leaves curTime 6 and a ratio of 0.6, so
        // fillAmount becomes 0.4. It reaches 1 when curTime hits 0.
        this.curTime -= deltaTime;
        float curTimeRatio = Mathf.Clamp01(curTime / totalTime);
        gemContainer.imgSkill.fillAmount = 1 - curTimeRatio;

        // The transition fires only once curTime is strictly below zero, and only once, because
        // isSpecialDestroy stays set afterwards.
        if(!gemContainer.isSpecialDestroy && curTime < 0)
        {
            gemContainer.isSpecialDestroy = true;
            gemContainer.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
        }
    }

    /* @Override */
    public override bool isConnectAble(ReGemConnectLine gridLine)
    {
        return false;
    }

    /* @Override */
    public override ReGemFuncBase clone(ReGemContainer gemContainer)
    {
        // The copy starts a fresh countdown from totalTime, not from the remaining curTime.
        return new TimeRock_ReGemFunc(gemContainer, totalTime);
    }

    /* @Override */
    public override void onEnterFever()
    {

    }

    /* @Override */
    public override void onExitFever()
    {

    }
}
