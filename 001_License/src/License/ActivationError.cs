/*
 * An Exception subtype that adds no members, so only its type tells it apart.
 */
using System;

namespace License
{
    public class ActivationError : Exception
    {
    }
}
