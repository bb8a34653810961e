// Stand-in for Android.Runtime (Mono.Android): the handle ownership and the attributes of bound code.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor
                    | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The signature is dropped, unlike Mono.Android, whose attribute keeps it in a Signature
        /// property.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Connector = connector;
        }

        public string Name { get; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }
}
