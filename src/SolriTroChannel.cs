/*
 * Names the account channels; the members take the values 0 to 5 in declaration order.
 */
using UnityEngine;
using Beebyte.Obfuscator;

[SkipRename]
public enum SolriTroChannel
{
    Quavovo,
    Facebook,
    Kakao,
    GooglePlus,
    AppleGameCenter,
    Naver,
}
