/*
 * Ten explicitly numbered values; Default is zero, so unassigned fields of this type hold it.
 */
using UnityEngine;

public enum Gender
{
    Default = 0,
    NamedMan = 1,
    NamedFem = 2,
    NamedNeut = 3,
    TitledMan = 4,
    TitledFem = 5,
    TitledNeut = 6,
    CommonMan = 7,
    CommonFem = 8,
    CommonNeut = 9
}
