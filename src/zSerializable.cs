/*
 * Defines a contract for objects that write their state to a string and read it back.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

public interface zSerializable {
    string GetObjectString();
    void SetObjectData(string str);
}
