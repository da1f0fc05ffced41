/*
 * Defines prize rarity levels and the contract a prize type implements to grant itself, update UI,
 * animate on the wheel and copy itself.
 */
using System;
using UnityEngine;

[Serializable]
public enum PrizeRarity
{
    Common = 1,
    Moderate = 2,
    Rare = 3
}

public interface IPrize
{
    PrizeRarity PrizeRarity { get; }
    IPrize GivePlayerPrize();
    void DoMessageActions();
    void AddToUi(GameObject obj);
    bool HasAlreadyGotPrize();
    float StartWheelIconAnimation();
    IPrize Copy();
}
