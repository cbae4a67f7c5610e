// Stand-in for the NodeCanvas behaviour-tree framework (NodeCanvas.Framework): an action task
// that the host runs a frame at a time, and blackboard parameters holding plain values.
using System;
using System.Reflection;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure = 0,
        Success = 1,
        Running = 2,
    }

    public class BBParameter<T>
    {
        public T value;

        public BBParameter()
        {
        }

        public BBParameter(T value)
        {
            this.value = value;
        }

        public static implicit operator BBParameter<T>(T value)
        {
            return new BBParameter<T>(value);
        }

        public override string ToString()
        {
            return value == null ? "None" : value.ToString();
        }
    }

    public abstract class ActionTask<T> where T : class
    {
        public T agent { get; private set; }
        private Status m_Status = Status.Failure;

        /// <summary>Unset parameter fields get an empty parameter, as the framework's serializer does.</summary>
        protected ActionTask()
        {
            foreach (FieldInfo field in GetType().GetFields())
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(BBParameter<>) && field.GetValue(this) == null)
                {
                    field.SetValue(this, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        protected virtual string info { get { return GetType().Name; } }
        public string summaryInfo { get { return info; } }

        /// <summary>Runs one frame: OnExecute on the first, OnUpdate on the later ones, until EndAction.</summary>
        public Status ExecuteAction(T agent)
        {
            if (m_Status != Status.Running)
            {
                this.agent = agent;
                m_Status = Status.Running;
                OnExecute();
            }
            else
            {
                OnUpdate();
            }
            return m_Status;
        }

        protected void EndAction(bool success)
        {
            m_Status = success ? Status.Success : Status.Failure;
            OnStop();
        }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }
        protected virtual void OnPause() { }
        public virtual void OnDrawGizmos() { }
    }
}
