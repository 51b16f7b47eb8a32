/*
 * Exposes a settable Type value of the generic type.
 */
using System;

public interface IType<T>
    {
        T Type { get; set; }
    }
