/*
 * Declares a parameterless callback with no result, named for use after a UI closes.
 */
using UnityEngine;

public delegate void UIAfterClosed();
