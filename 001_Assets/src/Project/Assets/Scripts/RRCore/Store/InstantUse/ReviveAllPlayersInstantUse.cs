/*
 * An instant-use store item that adds no members to InstantUseBase.
 */
using BradaNo.Tools;
using UnityEngine;


public class ReviveAllPlayersInstantUse : InstantUseBase
{
}
