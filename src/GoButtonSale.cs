/*
 * Holds references to two background sprites and adds no behaviour.
 */
using UnityEngine;

public class GoButtonSale : GoBase
{
    public UISprite background1;

    public UISprite background2;
}
