/*
 * Declares an empty sealed class with only a parameterless constructor.
 */
using UnityEngine;

public sealed class AudioEvents
{
    public AudioEvents () 
    {}
}
