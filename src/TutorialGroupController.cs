/*
 * Stores a serialized list of tutorial conditions and has no behavior of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialGroupController : MonoBehaviour
{
    public List<TutorialCondition> conditionList = new List<TutorialCondition>();
}
