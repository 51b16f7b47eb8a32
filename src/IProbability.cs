/*
 * Pairs a settable type value with a settable float probability.
 */
using System;

public interface IProbability<T>
    {
        T Type { get; set; }
        float Probability { get; set; }
    }
