/*
 * Client proxy for the fcitx InputMethod1 D-Bus interface: it builds a CreateInputContext method
 * call carrying name/value string pairs, sends it over the connection, and decodes the reply.
 */
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus
{
    sealed class InputMethod1 : DBusObject
    {
        public const string DBusInterfaceName = "org.fcitx.Fcitx.InputMethod1";

        public InputMethod1(DBusConnection connection, string destination, ObjectPath path) : base (connection, destination, path)
        {
        }

        /// <summary>
        /// The reply body is decoded by the "oay" reader into the new input context's object path
        /// and a byte array.
        /// </summary>
        public Task<(ObjectPath Path, byte[] Ic)> CreateInputContextAsync((string Name, string Value)[] args)
            => Connection.CallMethodAsync(CreateCreateInputContextMessage(args), (Message m, object? s) => MessageBodyReaders.Read_oay(m), this);

        MessageBuffer CreateCreateInputContextMessage((string Name, string Value)[] args)
        {
            var writer = Connection.GetMessageWriter();
            // The header's "a(ss)" signature declares the body as an array of string pairs, which
            // Write_arssz writes next.
            writer.WriteMethodCallHeader(
                destination: Destination,
                path: Path,
                @interface: DBusInterfaceName,
                signature: "a(ss)",
                member: "CreateInputContext");
            MessageBodyWriters.Write_arssz(ref writer, args);
            return writer.CreateMessage();
        }
    }
}
