// Part of the stand-in for Microsoft SQL Server (see Program.cs): one client connection, spoken to
// in TDS. It answers PRELOGIN (no encryption), LOGIN7, SQL batches, RPCs of sp_executesql and
// transaction-manager requests; results go back as COLMETADATA, ROW and DONE tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    internal sealed class TdsSession
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, TransactionManager = 0x0E, Attention = 0x06;
        private const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        private const ushort SpExecuteSql = 10;
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly string _dataFolder;
        private SqlEngine _engine;
        private long _transactionId;
        private byte _packetId;

        public TdsSession(TcpClient client, string dataFolder)
        {
            _client = client;
            _stream = client.GetStream();
            _dataFolder = dataFolder;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    switch (type)
                    {
                        case PreLogin:
                            Send(PreLoginResponse());
                            break;
                        case Login7:
                            // Any login is accepted. The user name and password are never read,
                            // and the database named only picks a file. SQL Server checks the
                            // credentials and refuses a database that does not exist.
                            _engine = new SqlEngine(Path.Combine(_dataFolder, DatabaseName(message) + ".sqlite"));
                            Send(LoginResponse());
                            break;
                        case SqlBatch:
                            Send(Execute(Encoding.Unicode.GetString(message, HeadersLength(message), message.Length - HeadersLength(message)), new List<KeyValuePair<string, object>>(), false));
                            break;
                        case Rpc:
                            Send(ExecuteRpc(message));
                            break;
                        case TransactionManager:
                            Send(ManageTransaction(message));
                            break;
                        // Each request runs to its end before the next message is read, so there
                        // is nothing left to cancel. An attention only gets its acknowledging
                        // DONE, where SQL Server would stop the running request.
                        case Attention:
                            Send(Done(new TokenWriter(), DoneToken, DoneAttention, 0, 0).ToArray());
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (_engine != null)
                    _engine.Dispose();
                _client.Close();
            }
        }

        #region Packets

        /// <summary>
        /// One message, put together from its packets; null when the client has gone.
        /// </summary>
        private byte[] ReadMessage(out byte type)
        {
            type = 0;
            var message = new MemoryStream();
            var header = new byte[8];
            do
            {
                if (!ReadExactly(header))
                    return null;
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(body))
                    return null;
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private bool ReadExactly(byte[] buffer)
        {
            for (int read = 0, count; read < buffer.Length; read += count)
            {
                count = _stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                    return false;
            }
            return true;
        }

        private void Send(byte[] payload)
        {
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + length == payload.Length;
                var header = new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, _packetId++, 0 };
                _stream.Write(header, 0, header.Length);
                _stream.Write(payload, offset, length);
                offset += length;
            }
            while (offset < payload.Length);
            _stream.Flush();
        }

        /// <summary>
        /// Batches, RPCs and transaction-manager requests start with ALL_HEADERS, which holds its
        /// own total length.
        /// </summary>
        private static int HeadersLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        #endregion

        #region Login

        private static byte[] PreLoginResponse()
        {
            // VERSION and ENCRYPTION options, then their data: encryption is not supported (2).
            return new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x02 };
        }

        /// <summary>
        /// The database that LOGIN7 names, "master" when it names none.
        /// </summary>
        private static string DatabaseName(byte[] login)
        {
            int offset = BitConverter.ToUInt16(login, 68), length = BitConverter.ToUInt16(login, 70);
            return length == 0 ? "master" : Encoding.Unicode.GetString(login, offset, length * 2);
        }

        private static byte[] LoginResponse()
        {
            var w = new TokenWriter();
            w.Byte(0xE3).UShort(8).Byte(7).Byte((byte)Collation.Length).Bytes(Collation).Byte(0);
            const string name = "SqlServer stand-in";
            w.Byte(0xAD).UShort((ushort)(1 + 4 + 1 + name.Length * 2 + 4)).Byte(1).Bytes(0x74, 0x00, 0x00, 0x04).BVarchar(name).Bytes(16, 0, 0, 0);
            return Done(w, DoneToken, 0, 0, 0).ToArray();
        }

        #endregion

        #region Requests

        private byte[] ExecuteRpc(byte[] message)
        {
            int position = HeadersLength(message);
            ushort nameLength = BitConverter.ToUInt16(message, position);
            position += 2;
            ushort procId = 0;
            if (nameLength == 0xFFFF)
            {
                procId = BitConverter.ToUInt16(message, position);
                position += 2;
            }
            else
                position += nameLength * 2;
            position += 2;
            // A procedure sent by name leaves procId at 0 and is refused, even sp_executesql
            // itself. SQL Server accepts procedures by name as well as by id.
            if (procId != SpExecuteSql)
                return Error(new TokenWriter(), "The SQL Server stand-in runs only sp_executesql.", DoneProcToken).ToArray();

            var values = new List<KeyValuePair<string, object>>();
            while (position < message.Length)
            {
                string name = Encoding.Unicode.GetString(message, position + 1, message[position] * 2);
                position += 1 + message[position] * 2 + 1;
                values.Add(new KeyValuePair<string, object>(name, ReadValue(message, ref position)));
            }
            // sp_executesql: the statement, the parameters' declarations, then their values.
            return Execute((string)values[0].Value, values.Skip(2).ToList(), true);
        }

        private static object ReadValue(byte[] message, ref int position)
        {
            // Only NVARCHAR, NTEXT and INTN parameters are read here, and INTN always comes back
            // as a long. SQL Server takes every TDS data type.
            byte type = message[position++];
            switch (type)
            {
                case 0xE7: // NVARCHAR, with its collation
                {
                    ushort maxLength = BitConverter.ToUInt16(message, position);
                    position += 2 + 5;
                    if (maxLength == 0xFFFF)
                        return ReadPlp(message, ref position);
                    ushort length = BitConverter.ToUInt16(message, position);
                    position += 2;
                    if (length == 0xFFFF)
                        return DBNull.Value;
                    position += length;
                    return Encoding.Unicode.GetString(message, position - length, length);
                }
                case 0x63: // NTEXT, with its collation
                {
                    position += 4 + 5;
                    int length = BitConverter.ToInt32(message, position);
                    position += 4;
                    if (length < 0)
                        return DBNull.Value;
                    position += length;
                    return Encoding.Unicode.GetString(message, position - length, length);
                }
                case 0x26: // INTN
                {
                    int length = message[position + 1];
                    position += 2 + length;
                    switch (length)
                    {
                        case 0: return DBNull.Value;
                        case 1: return (long)message[position - 1];
                        case 2: return (long)BitConverter.ToInt16(message, position - 2);
                        case 4: return (long)BitConverter.ToInt32(message, position - 4);
                        default: return BitConverter.ToInt64(message, position - 8);
                    }
                }
                default:
                    throw new NotSupportedException("The SQL Server stand-in reads no parameters of TDS type 0x" + type.ToString("X2"));
            }
        }

        /// <summary>
        /// A partially length-prefixed value: its total length, then chunks, each with its length,
        /// up to an empty one.
        /// </summary>
        private static object ReadPlp(byte[] message, ref int position)
        {
            ulong total = BitConverter.ToUInt64(message, position);
            position += 8;
            if (total == ulong.MaxValue)
                return DBNull.Value;
            var text = new StringBuilder();
            for (int chunk; (chunk = BitConverter.ToInt32(message, position)) != 0; position += chunk)
            {
                position += 4;
                text.Append(Encoding.Unicode.GetString(message, position, chunk));
            }
            position += 4;
            return text.ToString();
        }

        /// <summary>
        /// Runs each statement of a batch; a batch answers each with DONE, an RPC with DONEINPROC
        /// and then DONEPROC. An error stops the batch.
        /// </summary>
        private byte[] Execute(string batch, IList<KeyValuePair<string, object>> parameters, bool rpc)
        {
            var w = new TokenWriter();
            var statements = TSql.Statements(batch).ToList();
            for (int i = 0; i < statements.Count; i++)
            {
                StatementResult result;
                try
                {
                    result = _engine.Execute(TSql.ToSqlite(statements[i]), parameters);
                }
                catch (Exception e)
                {
                    // The first failing statement ends the batch, and the statements after it are
                    // not run. SQL Server goes on after errors that end only one statement.
                    return Error(w, e.Message, rpc ? DoneProcToken : DoneToken).ToArray();
                }
                if (result.Columns != null)
                    WriteRows(w, result);
                bool more = rpc || i < statements.Count - 1;
                Done(w, rpc ? DoneInProcToken : DoneToken, (ushort)(DoneCount | (more ? DoneMore : 0)), (ushort)(result.Columns != null ? 0xC1 : 0), result.Columns != null ? result.Rows.Count : result.RecordsAffected);
            }
            if (rpc || statements.Count == 0)
                Done(w, rpc ? DoneProcToken : DoneToken, 0, 0, 0);
            return w.ToArray();
        }

        private byte[] ManageTransaction(byte[] message)
        {
            var w = new TokenWriter();
            ushort request = BitConverter.ToUInt16(message, HeadersLength(message));
            switch (request)
            {
                // The isolation level and transaction name that SQL Server reads from a begin
                // request are ignored here. The descriptor sent back is just this session's
                // counter.
                case 5: // begin
                    _engine.Execute("BEGIN", new List<KeyValuePair<string, object>>());
                    w.Byte(0xE3).UShort(11).Byte(8).Byte(8).Bytes(BitConverter.GetBytes(++_transactionId)).Byte(0);
                    break;
                case 7: // commit
                case 8: // rollback
                    _engine.Execute(request == 7 ? "COMMIT" : "ROLLBACK", new List<KeyValuePair<string, object>>());
                    w.Byte(0xE3).UShort(11).Byte((byte)(request == 7 ? 9 : 10)).Byte(0).Byte(8).Bytes(BitConverter.GetBytes(_transactionId));
                    break;
                default:
                    return Error(w, "The SQL Server stand-in has no transaction request " + request, DoneToken).ToArray();
            }
            return Done(w, DoneToken, 0, 0, 0).ToArray();
        }

        #endregion

        #region Tokens

        /// <summary>
        /// Integer columns go as INTN, real ones as FLTN, everything else as NVARCHAR(MAX).
        /// </summary>
        private static void WriteRows(TokenWriter w, StatementResult result)
        {
            // Column types come from the returned values, not from the table. A column that is
            // empty or all null goes as NVARCHAR(MAX), and so does one that mixes integers with
            // reals or text. SQL Server reports each column's declared type.
            var types = result.Columns.Select((name, i) =>
            {
                var values = result.Rows.Select(r => r[i]).Where(v => v != null && v != DBNull.Value).ToList();
                if (values.Count > 0 && values.All(v => v is long || v is int))
                    return values.All(v => Convert.ToInt64(v) >= int.MinValue && Convert.ToInt64(v) <= int.MaxValue) ? 4 : 8;
                return values.Count > 0 && values.All(v => v is double) ? -8 : 0;
            }).ToArray();

            w.Byte(0x81).UShort((ushort)result.Columns.Length);
            for (int i = 0; i < types.Length; i++)
            {
                w.Int(0).UShort(0x0001);
                if (types[i] > 0)
                    w.Byte(0x26).Byte((byte)types[i]);
                else if (types[i] < 0)
                    w.Byte(0x6D).Byte(8);
                else
                    w.Byte(0xE7).UShort(0xFFFF).Bytes(Collation);
                w.BVarchar(result.Columns[i]);
            }
            foreach (var row in result.Rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < types.Length; i++)
                {
                    object value = row[i];
                    bool isNull = value == null || value == DBNull.Value;
                    if (types[i] == 4)
                        w.Byte((byte)(isNull ? 0 : 4)).Bytes(isNull ? new byte[0] : BitConverter.GetBytes(Convert.ToInt32(value)));
                    else if (types[i] == 8)
                        w.Byte((byte)(isNull ? 0 : 8)).Bytes(isNull ? new byte[0] : BitConverter.GetBytes(Convert.ToInt64(value)));
                    else if (types[i] < 0)
                        w.Byte((byte)(isNull ? 0 : 8)).Bytes(isNull ? new byte[0] : BitConverter.GetBytes(Convert.ToDouble(value)));
                    else if (isNull)
                        w.Bytes(BitConverter.GetBytes(ulong.MaxValue));
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                        w.Bytes(BitConverter.GetBytes((ulong)text.Length));
                        if (text.Length > 0)
                            w.Int(text.Length).Bytes(text);
                        w.Int(0);
                    }
                }
            }
        }

        private static TokenWriter Done(TokenWriter w, byte token, ushort status, ushort command, long rows)
        {
            return w.Byte(token).UShort(status).UShort(command).Bytes(BitConverter.GetBytes(rows));
        }

        private static TokenWriter Error(TokenWriter w, string text, byte doneToken)
        {
            const string server = "SqlServer stand-in";
            w.Byte(0xAA).UShort((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            w.Int(50000).Byte(1).Byte(16).UShort((ushort)text.Length).Bytes(Encoding.Unicode.GetBytes(text)).BVarchar(server).BVarchar(string.Empty).Int(1);
            return Done(w, doneToken, DoneError, 0, 0);
        }

        private sealed class TokenWriter
        {
            private readonly MemoryStream _buffer = new MemoryStream();

            public TokenWriter Byte(byte value)
            {
                _buffer.WriteByte(value);
                return this;
            }

            public TokenWriter Bytes(params byte[] values)
            {
                _buffer.Write(values, 0, values.Length);
                return this;
            }

            public TokenWriter UShort(ushort value)
            {
                return Bytes(BitConverter.GetBytes(value));
            }

            public TokenWriter Int(int value)
            {
                return Bytes(BitConverter.GetBytes(value));
            }

            public TokenWriter BVarchar(string value)
            {
                return Byte((byte)value.Length).Bytes(Encoding.Unicode.GetBytes(value));
            }

            public byte[] ToArray()
            {
                return _buffer.ToArray();
            }
        }

        #endregion
    }
}
