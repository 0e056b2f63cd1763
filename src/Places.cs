/*
 * Values are distinct powers of two, so several can combine in one value with bitwise OR.
 */
using System;

[Flags]
public enum Places
{
    None = 0,
    Twitter = 1,
    Facebook = 2,
    GooglePlay = 4,
    GameCenter = 8
}
