/*
 * Calling AddPressEvent has no effect, as its body is empty.
 */
using UnityEngine;

public class InputComposer
{
    public void AddPressEvent()
    {

    }
}
