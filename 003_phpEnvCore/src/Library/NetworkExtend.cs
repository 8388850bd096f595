/*
 * Reads the IPv4 TCP table with owning process IDs from iphlpapi's GetExtendedTcpTable and returns
 * each row as a TcpRow. The first call only learns the buffer size, and the second call fills the
 * buffer, which is then walked row by row. ServerProcess uses these rows to find the process that
 * listens on a port.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace phpEnvCore.Library
{
    /// <summary>
    /// A row of iphlpapi's MIB_TCPROW_OWNER_PID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TcpRow
    {
        /// <summary>
        /// The order and width of these fields must match the native row, because PtrToStructure
        /// copies them in sequence. Reordering them would shift every value read.
        /// </summary>
        private uint dwState;
        private uint localAddr;
        private uint localPort;
        private uint remoteAddr;
        private uint remotePort;
        /// <summary>
        /// Public because ServerProcess reads it to map a listening port to a process.
        /// </summary>
        public int owningPid;

        /// <summary>
        /// The native state number is cast straight to TcpState.
        /// </summary>
        public TcpState state => (TcpState)dwState;

        /// <summary>
        /// The stored value is passed to IPAddress unchanged.
        /// </summary>
        public IPAddress LocalAddress => new IPAddress(localAddr);

        /// <summary>
        /// The table keeps the port in network byte order in the low 16 bits.
        /// </summary>
        public int LocalPort => (int)(((localPort & 0xFF) << 8) | ((localPort >> 8) & 0xFF));
    }

    public class NetworkExtend
    {
        private const int AF_INET = 2;
        /// <summary>
        /// 5 asks for the table with owning PIDs for connections in every state; AF_INET limits it
        /// to IPv4.
        /// </summary>
        private const int TCP_TABLE_OWNER_PID_ALL = 5;

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern uint GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ulAf, int tableClass, uint reserved = 0);

        /// <summary>
        /// The IPv4 TCP table with the owning process of each connection.
        /// </summary>
        public static List<TcpRow> GetAllTcpConnections()
        {
            int size = 0;
            // With a null buffer, this call only writes the needed byte count into size.
            GetExtendedTcpTable(IntPtr.Zero, ref size, true, AF_INET, TCP_TABLE_OWNER_PID_ALL);
            IntPtr table = Marshal.AllocHGlobal(size);
            try
            {
                // A nonzero return, for example when the table grew between the two calls, is
                // thrown as a Win32Exception; the finally block still frees the buffer.
                uint result = GetExtendedTcpTable(table, ref size, true, AF_INET, TCP_TABLE_OWNER_PID_ALL);
                if (result != 0)
                {
                    throw new Win32Exception((int)result);
                }
                // The buffer starts with a 32-bit row count, followed directly by the rows.
                int count = Marshal.ReadInt32(table);
                var rows = new List<TcpRow>(count);
                IntPtr rowPtr = table + sizeof(int);
                for (int i = 0; i < count; i++)
                {
                    rows.Add(Marshal.PtrToStructure<TcpRow>(rowPtr));
                    // Each step is the managed size of TcpRow: six 4-byte fields, 24 bytes.
                    rowPtr += Marshal.SizeOf<TcpRow>();
                }
                return rows;
            }
            finally
            {
                Marshal.FreeHGlobal(table);
            }
        }
    }
}
