/*
 * Contracts for login state, session creation, string encryption, reflection-based property access
 * and typed XML queries. UserBase is the user type shared by the account and membership contracts.
 */
using System;
using System.Collections.Generic;
using Lorvedex.Commom.Classes.BaseTypes;

namespace Lorvedex.Commom.Classes.Interfaces
{
    /// <summary>
    /// Takes a user in at Login and returns it from GetCurrentUser; IsLogged reports the login
    /// state.
    /// </summary>
    public interface IAccountProvider
    {
        void Login(UserBase user);
        UserBase GetCurrentUser();
        bool IsLogged { get; }
    }

    /// <summary>
    /// Opens the session at the caller's membership service; Account's caller hands it in.
    /// </summary>
    public interface IMembershipProvider
    {
        void CreateSession(UserBase user);
    }

    /// <summary>
    /// Decrypt is meant to undo Encrypt; DESCryptography implements it.
    /// </summary>
    public interface ICryptography
    {
        string Encrypt(string text);
        string Decrypt(string text);
    }

    /// <summary>
    /// Generic implements this contract.
    /// </summary>
    public interface IGeneric
    {
        IEnumerable<IProperty> GetObjectProperties(object instance);
        void SetObjectProperty(string name, Type type, string value, object instance);
    }

    public interface IXmlReader
    {
        IEnumerable<T> ToList<T>();
        IEnumerable<T> Where<T>(Func<T, bool> expression);
    }
}
