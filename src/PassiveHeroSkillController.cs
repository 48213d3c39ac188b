using UnityEngine;
using System.Collections.Generic;

public static class PassiveHeroSkillController
{
}
