/*
 * Immutable pairing of a popup name with its payload object, for passing a show request around.
 */
using Com.Obdalio.Data;

namespace Com.Obdalio.View {
    public struct ShowPopupData {
        public ShowPopupData(PopupName name, object data) {
            this.Name = name;
            this.Data = data;
        }

        public PopupName Name { get; private set; }
        public object Data { get; private set; }
    }
}
