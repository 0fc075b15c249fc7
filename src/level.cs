/*
 * Names five stages as enum values, numbered 0 to 4 in declared order.
 */
using UnityEngine;

public enum level
{
    anorganik,
    organik,
    timer,
    sorting,
    end

}
