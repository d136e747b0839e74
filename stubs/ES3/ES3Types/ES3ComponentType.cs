// Stand-in for Easy Save 3's ES3ComponentType (the real library is not available here): base of the
// types of components saved by value. The component is saved as its reference id and its
// GameObject's name followed by the properties the subclass writes. Loading reads the properties into
// the live component with that id; when there is none (e.g. a fresh run) it creates a GameObject with
// that name, adds the component and registers it under the id, so every later reference to the same
// id within the run resolves to it.
using System;
using ES3Internal;
using UnityEngine;

namespace ES3Types
{
    public abstract class ES3ComponentType : ES3Type
    {
        protected ES3ComponentType(Type type) : base(type)
        {
        }

        protected abstract void WriteComponent(object obj, ES3Writer writer);

        protected abstract void ReadComponent<T>(ES3Reader reader, object obj);

        public override void Write(object obj, ES3Writer writer)
        {
            var component = (Component)obj;
            writer.WriteRef(ES3ReferenceMgr.AddRuntime(component));
            writer.AsObject()[ES3Writer.NameKey] = component.gameObject.name;
            WriteComponent(obj, writer);
        }

        public override object Read<T>(ES3Reader reader)
        {
            var component = (Component)reader.ReadRef(type);
            if (component == null)
            {
                var gameObject = new GameObject(reader.ReadInternal(ES3Writer.NameKey) ?? type.Name);
                component = gameObject.AddComponent(type);
                var id = reader.ReadInternal(ES3Writer.RefKey);
                if (id != null)
                    ES3ReferenceMgr.Register(component, id);
            }
            ReadComponent<T>(reader, component);
            return component;
        }
    }
}
