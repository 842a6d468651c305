/*
 * Serializable records: a country's land, flag and name, and a region's name, economy, enemy
 * defence and independence.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Country
{
    public Sprite land;
    public Sprite flag;
    public string countryName;
}

[Serializable]
public class Region
{
    public string regionName;
    public double economy;
    public double enemyDefensivePow;
    public bool independence;
}
