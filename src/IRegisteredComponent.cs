/*
 * Requires implementers to return a Type through GetRegisteredComponentBaseClassType.
 */
using System;

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
