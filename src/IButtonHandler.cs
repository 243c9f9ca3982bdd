/*
 * Declares a single parameterless Execute action that button handlers implement.
 */
using UnityEngine;

public interface IButtonHandler
{
    void Execute ();
}
