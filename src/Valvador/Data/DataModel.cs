/*
 * Base class for values held in the data tree that know their own tree path and use it to send
 * HTTP requests and write values through the DataSource singleton. Setting DataPath pushes derived
 * paths down to every non-null member whose declared type derives from DataModel, and each of
 * those repeats the push for its own members.
 */
using System;
using Valvador.LitJson;

using Valvador.Http;

namespace Valvador.Data
{
    public abstract class DataModel
    {
        private string dataPath;
        [JsonIgnore]
        public string DataPath {
            get {
                return this.dataPath;
            }
            internal set {
                // An unchanged path returns early, so nested models are visited only when their
                // path actually changes.
                if (this.dataPath != value)
                {
                    this.dataPath = value;
                    // propagate path to member data model
                    DataAccessors.Get(GetType()).ForAllMemberAccessor (delegate(string member, IDataMemberAccessor accessor) {
                        if (accessor.Type.IsSubclassOf (typeof(DataModel))) {
                            var subDataModel = accessor.GetValue (this) as DataModel;
                            if (subDataModel != null) {
                                // For example, DataPath '/shop' gives member 'items' the path
                                // '/shop/items'.
                                subDataModel.DataPath = this.Path (member);
                            }
                        }
                    });
                }
            }
        }

        public HttpRequest HttpPut (object value)
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpPut(this.DataPath, value);
        }

        public HttpRequest HttpPost (string method, params object[] parameters)
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpPost(this.DataPath, method, parameters);
        }

        public HttpRequest HttpPost<T> (string method, params object[] parameters) where T : DataSyncResponse
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpPost<T>(this.DataPath, method, parameters);
        }

        public HttpRequest HttpDelete()
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpDelete(this.DataPath);
        }

        /// <summary>
        /// The member overloads address a child of this model by appending the member name to
        /// DataPath; they do not check that a node or value exists.
        /// </summary>
        public HttpRequest HttpPut (string member, object value)
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpPut(this.Path(member), value);
        }
        
        public HttpRequest HttpPost (string member, string method, params object[] parameters)
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpPost(Path(member), method, parameters);
        }
        
        public HttpRequest HttpPost<T> (string member, string method, params object[] parameters) where T : DataSyncResponse
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpPost<T>(Path(member), method, parameters);
        }
        
        public HttpRequest HttpDelete(string member)
        {
            return SingletonMonoBehaviour<DataSource>.Instance.HttpDelete(Path(member));
        }

        public void SetDataValue(object value)
        {
            SingletonMonoBehaviour<DataSource>.Instance.SetDataValue(this.DataPath, value);
        }

        public void SetDataValue(string member, object value)
        {
            SingletonMonoBehaviour<DataSource>.Instance.SetDataValue(Path(member), value);
        }

        /// <summary>
        /// A null or empty DataPath yields a path that starts with a slash, such as '/name'.
        /// </summary>
        private string Path (string member)
        {
            return string.Format ("{0}/{1}", this.DataPath, member);
        }
    }
}
