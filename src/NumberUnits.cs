/// <summary>
/// Number's three-digit groups, lowest first: N is the unit-less group and each further member is
/// one more factor of 1000. The names go into Number.ToString, which strips "N", so no other name
/// holds a capital N. aa (10^15) to ax (10^84) cover the data tables with room for products; @as is
/// the keyword escape for the name "as".
/// </summary>
public enum NumberUnits
{
    N,
    K,
    M,
    B,
    T,
    aa,
    ab,
    ac,
    ad,
    ae,
    af,
    ag,
    ah,
    ai,
    aj,
    ak,
    al,
    am,
    an,
    ao,
    ap,
    aq,
    ar,
    @as,
    at,
    au,
    av,
    aw,
    ax,
}
