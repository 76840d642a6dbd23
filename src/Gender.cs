/*
 * Three-member enum in which MALE is zero and so the default.
 */
using UnityEngine;

public enum Gender{
    MALE,
    FEMALE,
    OTHER
}
