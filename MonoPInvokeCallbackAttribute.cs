using System;

/// <summary>
/// Marker attribute that takes a type; its constructor stores nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute(Type type){
    }
}
