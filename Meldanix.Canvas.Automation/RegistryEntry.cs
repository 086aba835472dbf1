/*
 * Describes one registry key (hive, path, optional default value and named values) and can either
 * write it or check it against the live registry. Create opens the key for writing, creating it if
 * absent. It then writes the default and the values and runs the optional OnFinalizeKeyCreation
 * callback before both handles are closed. IsValid, Exists and AllValuesExist each open the key
 * read-only through TestWithThisKey and apply a predicate, so every check reads the registry at
 * call time.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Canvas.Automation
{
    public class RegistryEntry
    {
        public RegistryHive Root { get; set; }
        public String Path { get; set; }
        public Object Default { get; set; }
        public RegistryValueKind DefaultKind { get; set; }
        public RegistryValue[] Values { get; set; }
        /// <summary>
        /// Opens Root with the default view, then Path as writable; if OpenSubKey returns null the
        /// key is created instead. The finally block closes the subkey and then the base key, even
        /// when the callback throws.
        /// </summary>
        private void WithNewRegistryKey(Action<RegistryKey> withkey)
        {

            RegistryKey baseKey = null;
            RegistryKey subKey = null;
            try
            {
                baseKey = RegistryKey.OpenBaseKey(Root, RegistryView.Default);
                subKey = baseKey.OpenSubKey(Path, true);
                if (subKey == null)
                {
                    subKey = baseKey.CreateSubKey(Path);
                }
                withkey(subKey);

            }
            finally
            {
                if (subKey != null)
                {
                    subKey.Close();
                }
                if (baseKey != null)
                {
                    baseKey.Close();
                }
            }
        }

        private void SetDefaultOnKey(RegistryKey key)
        {
            if (Default != null)
            {
                // A null name targets the key's unnamed default value; nothing is written when
                // Default is null, so an entry can carry only named values.
                key.SetValue(null, Default, DefaultKind);
            }
        }

        private void SetValuesOnKey(RegistryKey key)
        {
            if (Values != null)
            {
                foreach (var value in Values)
                {
                    // Values are written in array order, so a repeated Label overwrites the
                    // earlier one and the last wins.
                    key.SetValue(value.Label, value.Value, value.Kind);
                }
            }
        }

        public void Create()
        {
          
                WithNewRegistryKey((key) =>
                {
                    SetDefaultOnKey(key);
                    SetValuesOnKey(key);
                    // Runs after both writes while the handle is still open, so the callback sees
                    // the key with its values already set.
                    CallFinalization(key);
                });
         
        }

        private void CallFinalization(RegistryKey key)
        {
            if (OnFinalizeKeyCreation != null)
            {
                OnFinalizeKeyCreation(key);
            }
        }

        public Action<RegistryKey> OnFinalizeKeyCreation { get; set; }
        private bool TestKeyExists(RegistryKey key)
        {
            return key != null;
        }

        /// <summary>
        /// A null Default counts as populated. Object.Equals must match both type and content: a
        /// string Default "upopfile" matches a stored string "upopfile", but an int 1 would not
        /// match a stored string "1".
        /// </summary>
        private bool TestDefaultPopulated(RegistryKey key)
        {
            if (Default == null)
            {
                return true;
            }
            return Default.Equals(key.GetValue(null));
        }
        /// <summary>
        /// Returns false at the first value whose Label is not among the key's value names or whose
        /// test fails. Contains uses default string equality, so Label must match the stored name's
        /// casing.
        /// </summary>
        private bool TestEachValueInKey(RegistryKey key, Func<RegistryValue, bool> test)
        {
            IEnumerable<string> names = key.GetValueNames();
            foreach(RegistryValue value in Values)
            {
                if(!names.Contains(value.Label))
                {
                    return false;
                }
                if(!test(value))
                {
                    return false;
                }
            }
            return true;
        }
        private bool TestValuesPopulated(RegistryKey key)
        {
            if (Values == null)
            {
                return true;
            }

            return TestEachValueInKey(key, ((value) =>
            {
                // Compares the stored object returned by GetValue with value.Value through Equals,
                // so the declared value's type must match what the registry returns.
                return value.Value.Equals(key.GetValue(value.Label));
            }));
        }

        
        

        /// <summary>
        /// OpenSubKey without the writable flag opens read-only and yields null when Path is
        /// absent; the test then receives null, which is why each predicate begins with
        /// TestKeyExists.
        /// </summary>
        private bool TestWithThisKey(Func<RegistryKey, bool> test)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(Root, RegistryView.Default))
            {
                using (RegistryKey subKey = baseKey.OpenSubKey(Path))
                {
                    return test(subKey);
                }
            }
        }

        public Boolean IsValid
        {
            get
            {
                return TestWithThisKey((key)=>
                {
                  // && short-circuits, so the default and value checks never run against a null
                  // key.
                  return  TestKeyExists(key) && TestDefaultPopulated(key) && TestValuesPopulated(key);
                });
            }
        }
        public Boolean Exists
        {
            get
            {
                return TestWithThisKey((key) =>
                {
                    return TestKeyExists(key);
                });
            }
        }
        public Boolean AllValuesExist
        {
            get
            {
                return TestWithThisKey((key) =>
                {
                    // Checks only that every Label is present and ignores stored contents; a null
                    // Values array passes.
                    return TestKeyExists(key) && (Values == null || TestEachValueInKey(key, ((rv) => { return true; })));
                });
            }


        }


    }
    /// <summary>
    /// One named value of a RegistryEntry: Label is the value name and Kind the registry type it is
    /// written with.
    /// </summary>
    public class RegistryValue
    {
        public RegistryValueKind Kind { get; set; }
        public String Label { get; set; }        
        public Object Value { get; set; }
    }
}
