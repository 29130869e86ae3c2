/*
 * Names three lens flare modes; the numeric values are not in declaration order.
 */
using UnityEngine;

public enum LensFlareTypes
{
    BloomAndFlare = 0,
    Flare = 2,
    Bloom = 1
}
