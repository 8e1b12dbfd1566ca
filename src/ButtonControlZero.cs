/*
 * Adds nothing to ButtonControl and inherits every field and behaviour unchanged.
 */
using UnityEngine;

public class ButtonControlZero : ButtonControl 
{

}
