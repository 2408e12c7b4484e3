/*
 * Implements a TCP client for a framed, block-encrypted protocol. Connect starts an asynchronous
 * connect, and ConnectCallback then starts one receive loop. Each chunk goes to ReadData, which
 * handles it in whole 8-byte blocks (RC5 with loginkey or XOR with xorKey) and splits it into
 * frames, each a 4-byte header followed by a body. Frames are dispatched by their first body
 * bytes: keep-alive replies and timer messages are handled here, and everything else is queued on
 * NetManager. The send path is Send or SendNoCRC, then SendData, then BeginSend. It stamps a
 * sequence number, pads the frame to 8 bytes and applies the same cipher choice, which is set by
 * bLoginSend/bLoginRecv and SetGatewayInitOK and reset by Clear/Quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Net;
using System.Net.Sockets;

using System.Threading;

using LitJson;
public class BaseNet
{
    /// <summary>
    /// The low 16 bits of a header word give the body length, and the top bits carry flags. For
    /// example, a header of 0x8000000C is a 12-byte body with PACKET_FLAG_ENC set.
    /// </summary>
    private const uint PACKET_MAX_SIZE = 1024 * 64 - 1;
    private const uint PACKET_FLAG_ENC = 0x80000000;
    private const uint PACKET_FLAG_ZIP = 0x40000000;
    /// <summary>
    /// Sets the size of RecvCache and the largest dataSize that ReadData will accept.
    /// </summary>
    private const int MAX_BUFLEN = 131072;
    private const uint HeadSize = 4;

    #region Properties

    /// <summary>
    /// getIndex counts headers parsed. sendIndex counts outgoing messages and is added to MsgOffset
    /// to form each message's sequence number.
    /// </summary>
    uint getIndex = 0;
    uint sendIndex = 0;
    /// <summary>
    /// Receives and sends both add to this total, so it is the combined traffic for the session.
    /// </summary>
    public UInt64 msgTotalBytes = 0;

    /// <summary>
    /// Base of the outgoing sequence number. Outside code can set it, either directly or through
    /// SetGatewayInitOK, but cannot read it.
    /// </summary>
    public uint MsgOffset { private get; set; }

	
	public string Ip = "127.0.0.1";
	public int Port = 12345;
	
	
	/// <summary>
	/// bLoginRecv selects RC5 decryption for incoming data. bLoginSend selects RC5 encryption for
	/// outgoing data and starts out true, so sends use RC5 until SetHasLogin(false) is called.
	/// </summary>
	public bool bLoginRecv = false;
    bool bLoginSend = true;

    private bool bGatewayInitOK = false;
    private uint xorKey = 0;

    /// <summary>
    /// XOR mode only applies in a direction whose login flag is false, because both ReadData and
    /// SendData check the RC5 flag first.
    /// </summary>
    public void SetGatewayInitOK(uint key, uint offset)
    {
        this.bGatewayInitOK = true;
        this.xorKey = key;
        this.MsgOffset = offset;
    }

    public void SetHasLogin(bool islogin)
    {
        bLoginSend = islogin;
    }

    NetState _state;
    public NetState State
    {
        get
        {
            return _state;
        }
        set { _state = value; }
    }

    #endregion

    int timeOut = 5000;

    IPEndPoint ServerInfo;
    Socket ClientSocket;

    /// <summary>
    /// Static, so a single event is shared by every BaseNet instance, including GameNet and
    /// LoginNet.
    /// </summary>
    static ManualResetEvent sendDone = new ManualResetEvent(false);

    /// <summary>
    /// Each BeginReceive fills this buffer from index 0. ReadData must copy it out before the next
    /// receive is started.
    /// </summary>
    byte[] RecvBuff = new byte[1024 * 64 - 1];

    /// <summary>
    /// Holds received bytes that have not yet been decoded because they do not fill a whole 8-byte
    /// block.
    /// </summary>
    byte[] RecvCache = new byte[MAX_BUFLEN];

    public bool IsConnecting = false;

    public BaseNet()
    {
        MsgOffset = 0;
        // A new instance starts idle, with RC5 selected for sending and a placeholder socket from
        // Init.
        State = NetState.Null;
        IsConnecting = false;

        bLoginSend = true;
        Init();
    }

    /// <summary>
    /// 清理所有状态,重置所有参数
    /// </summary>
    public void Clear()
    {
        // Resets the framing state, counters and mode flags, returning to RC5 sending and plain
        // receiving. It keeps loginkey, xorKey, MsgOffset and the socket itself.
        recvBuffSize = 0;
        RecvBuff = new byte[MAX_BUFLEN];
        IsConnecting = false;
        State = NetState.Null;

        getIndex = 0;
        sendIndex = 0;
        msgTotalBytes = 0;

        bLoginSend = true;
        bLoginRecv = false;
        bGatewayInitOK = false;
        dataLength = 0;

        buffState = 0;
        cacheLength = 0;
        dataSize = 0;
    }

    #region ConnectZone

    private void Init()
    {
        // A placeholder socket. Connect replaces it with one that matches the resolved address
        // family.
        ClientSocket = new global::System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    }

    public bool IsConnect()
    {
        if (ClientSocket != null)
        {
            return ClientSocket.Connected;
        }
        return false;
    }

    public void Connect(string Ip, int Port)
    {
        // Overwrites the stored endpoint so that a later Connect() with no arguments reconnects to
        // the same server.
        this.Ip = Ip;
        this.Port = Port;
        Connect();
    }

    public void Connect()
    {
        try
        {
			IsConnecting = true;
            IPAddress ip;
            // A literal address is used as it is. A host name goes through DNS and only the first
            // returned address is taken. If DNS returns no addresses, ServerInfo keeps whatever
            // value it had before.
            if (IPAddress.TryParse(Ip, out ip))
            {
                ServerInfo = new IPEndPoint(ip, Port);
            }
            else
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(Ip);
                for (var i = 0; i < hostEntry.AddressList.Length; i++)
                {
                    ServerInfo = new IPEndPoint(hostEntry.AddressList[i], Port);
                    break;
                }
            }

            ClientSocket = new Socket(ServerInfo.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // IsConnecting stays true until ConnectCallback runs, so callers can poll it to see
            // that the attempt is still in progress.
            ClientSocket.BeginConnect(ServerInfo, new AsyncCallback(ConnectCallback), ClientSocket);
        }
        catch (Exception ex)
        {
            // Any synchronous failure, such as DNS or a null endpoint, is logged, tears the
            // connection down through Quit and shows the server-wait UI in its connect state.
            IsConnecting = false;
            State = NetState.Error;
            Helper.LogError.Invoke(ex.ToString());
            Quit();
			UnitySingleton<UIManager>.Instance.ShowServerWait(true,(int)ServerWaitType.STATE_CONNECT);
        }
    }

    public void Disconnect()
    {
        if (ClientSocket == null)
            return;
        if (ClientSocket.Connected)
        {
            ClientSocket.Disconnect(false);
        }
        ClientSocket.Close();
    }

    public void Quit()
    {
        try
        {
            // State is cleared first, so a null socket still leaves the object idle.
            State = NetState.Null;
            IsConnecting = false;
            if (ClientSocket == null)
                return;
            if (ClientSocket.Connected)
            {
                ClientSocket.Shutdown(SocketShutdown.Both);
                ClientSocket.Disconnect(false);
            }
            ClientSocket.Close();
            ClientSocket = null;

            Clear();
        }
        catch (System.Exception ex)
        {
            Helper.LogError.Invoke(ex.ToString());
        }
        finally
        {
            // Runs even when Shutdown or Disconnect throws, so the buffers and flags are always
            // reset and the socket reference is always dropped.
            Clear();
            ClientSocket = null;
        }
    }

    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            // EndConnect throws on a refused or failed connect, and the catch block then sets
            // State to Error.
            ClientSocket.EndConnect(ar);
            if (IsConnect())
            {
                State = NetState.Connected;
                // The receive loop starts only after a confirmed connection, and exactly one
                // receive is outstanding at a time.
                ReceiveAsync();
                Helper.Log.Invoke("Socket connected to " + ClientSocket.RemoteEndPoint.ToString());
            }
            else
            {
                Helper.LogError.Invoke("没有连接上服务器！");
                State = (NetState.UnConnected);
            }
            IsConnecting = false;
        }
        catch (Exception ex)
        {
            State = NetState.Error;
            IsConnecting = false;
            Helper.LogError.Invoke(ex.ToString());
        }
    }

    #endregion

    #region Receive Zone

    private void ReceiveAsync()
    {
        try
        {
            ClientSocket.BeginReceive(RecvBuff, 0, RecvBuff.Length, 0, new AsyncCallback(ReceiveCallback), ClientSocket);
        }
        catch (Exception ex)
        {
            Helper.LogError.Invoke(ex.ToString());
        }
    }

    private void ReceiveCallback(IAsyncResult ar)
    {
        try
        {
            if (ClientSocket == null)
            {
                Helper.LogError.Invoke("ReceiveCallback. ClientSocket is null");
                return;
            }
            if (!ClientSocket.Connected)
            {
                Helper.LogError.Invoke((this is GameNet) + " ： ClientSocket is unConnected.");
                return;
            }

            try
            {
                // A length of 0 means the remote side closed the connection, so the loop ends
                // through Quit instead of re-arming.
                int len = ClientSocket.EndReceive(ar);
                if (len > 0)
                {
                    msgTotalBytes += (UInt64)len;
                    // The chunk is parsed before BeginReceive is called again, so RecvBuff cannot
                    // be overwritten while ReadData is still copying from it.
                    ReadData(len);
                    ClientSocket.BeginReceive(RecvBuff, 0, RecvBuff.Length, 0, new AsyncCallback(ReceiveCallback), ClientSocket);
                }
                else
                {
                    Quit();
                    Helper.LogError.Invoke((this is GameNet) + " This ClientSocket is close.");
                }
            }
            catch (Exception ex)
            {
                Helper.LogError.Invoke(string.Format("Error on EndReceive: {0}", ex.Message));
                Quit();
            }
        }
        catch (Exception ex)
        {
            Helper.LogError.Invoke((this is GameNet) + " Exception " + ex);
            Helper.Log.Invoke(ex.ToString());
        }
    }

    #endregion

    #region Read Zone OLD
    
    /// <summary>
    /// Framing state kept across calls. buffState 0 means a header is expected next, and 1 means a
    /// header was read and dataSize body bytes are awaited.
    /// </summary>
    int cacheLength = 0;
    int dataLength = 0;
    int recvBuffSize = 0;
    int dataSize = 0;
    int encryption = 0; //0: no encryption; 1: LoginRC5; 2: xorKey 
    byte buffState = 0;
    uint flags = 0;
    byte[] dataBuff = new byte[256*1024];
    List<byte> loginkey = new List<byte>();

	

    public void ReadData(int len)
    {
        // If the cache would overflow, the whole chunk is dropped and the cache keeps its earlier
        // contents.
        if (cacheLength + len > RecvCache.Length)
        {
            Helper.LogError.Invoke("Recv Cache Overflow!!!");
            return;
        }
        Array.Copy(RecvBuff, 0, RecvCache, cacheLength, len);
        cacheLength += len;
        // At least one 8-byte block is needed before anything is decoded, so short input just
        // waits in RecvCache.
        if (cacheLength < 8)
        {
            Helper.Log.Invoke("The length is too short. length: " + cacheLength);
            return;
        }
        int cLen = cacheLength;
        if (bLoginRecv)
        {
            // Only whole blocks are decoded. For example, 21 cached bytes give count 2 and cLen
            // 16, and the remaining 5 bytes are moved to the front of RecvCache for the next call.
            int count = cacheLength/8;
            cLen = count * 8;
            MyRC5Key key = new MyRC5Key();
            Byte[] bKey = new Byte[16];
            bKey = GetKey(loginkey, 16);
            key = MyRC5.RC5_32_set_key(bKey);
            bKey = null;
            for (int i = 0; i < count; i++)
            {
                MyRC5.RC5_32_decrypt(ref RecvCache, (i * 8), key);
            }
        }
        else if (bGatewayInitOK)
        {
            int count = cacheLength / 8;
            cLen = count * 8; 
            MyRC5.XOR4_encrypt(ref RecvCache, cLen, xorKey);
        }

        // Decoded bytes are appended after any partial frame already in dataBuff. With neither
        // cipher mode set, cLen is the full cache, so the cache is emptied.
        Array.Copy(RecvCache, 0, dataBuff, dataLength, cLen);
        dataLength += cLen;
        if (cacheLength - cLen > 0)
        {
            Array.Copy(RecvCache, cLen, RecvCache, 0, cacheLength - cLen);
            cacheLength = cacheLength - cLen;
        }
        else
        {
            cacheLength = 0;
        }
        int offset = 0;
        while (offset < dataLength)
        {
            // When the previous call stopped between a header and its body, buffState is still 1.
            // The loop then skips straight to the body using the saved dataSize and flags.
            if (buffState == 0)
            {
                if (offset + 4 > dataLength)
                {
                    break;
                }
                dataSize = ReadHead(ref offset, out flags);
            }
            if (buffState == 1)
            {
                // A body length outside 2 to MAX_BUFLEN resets the framing state to 0 and abandons
                // the rest of this call.
                if (dataSize < 2)
                {
                    Helper.LogError.Invoke("数据长度小于2");
                    buffState = 0;
                    return;
                }
                if (dataSize > MAX_BUFLEN)
                {
                    Helper.LogError.Invoke("数据长度大于64K");
                    buffState = 0;
                    return;
                }
                // An incomplete body stops the loop. The bytes from offset onward are moved to the
                // front of dataBuff below, to be completed on a later receive.
                if (dataSize + offset > dataLength)
                {
                    break;
                }
                byte[] bodyBuf = ReadBody(ref offset);
                byte[] msgBuf;
                uint crclen = 0;

                bool useCrc = false;
 
                // A body flagged with PACKET_FLAG_ZIP is consumed but not dispatched, because
                // useCrc stays false and the loop continues.
                if ((flags & PACKET_FLAG_ZIP) > 0)
                {
                    msgBuf = null;
                }
                else
                {
                    msgBuf = new byte[dataSize];
                    bodyBuf.CopyTo(msgBuf, 0);
                    bodyBuf = null;
                    crclen = (uint)dataSize;
                    useCrc = true;
                }

                if (!useCrc)
                    continue;
                // Dispatch order matters. Bytes (0,0) are answered right away with a NullUserCmd,
                // (3,1) is only logged, a first byte equal to the timer package type is handled
                // here, and any other message is queued on NetManager for another consumer.
                byte a = msgBuf[0];
                byte b = msgBuf[1];
                if (a == 0 && b == 0)
                {
                    NullUserCmd n = new NullUserCmd();
                    SendNoCRC(MySerializer.Serialize(n));
                }
                else if (a == 3 && b == 1)
                {
                    Helper.LogWarning.Invoke("//todo Get a DATA_USERCMD");
                }
                else if (a == (int)EPACKAGETYPE.EPACKAGETYPE_TIMER)
                {
                    //服务器发送的时间消息
                    CmdInfo msgT = new CmdInfo(msgBuf);
                    OnTimeMessage(msgT);
                }
                else
                {
                    CmdInfo msgT = new CmdInfo(msgBuf);
                    UnitySingleton<NetManager>.Instance.EnqueueMsg(msgT);
                }
            }
        }
        // Unparsed bytes, such as a partial header or body, are moved to index 0 so the next call
        // resumes with offset 0.
        if (dataLength - offset > 0)
        {
            Array.Copy(dataBuff, offset, dataBuff, 0, dataLength - offset);
            dataLength = dataLength - offset;
            TestLog.Print("dataLength :" + dataLength + " .offset:" + offset);
        }
        else
        {
            dataLength = 0;
        }
    }

    private void OnTimeMessage(CmdInfo cmd)
    {
        // Branches on the command's Param. Any other timer parameter is ignored.
        switch(cmd.Param)
        {
            case (int)TIMER_PARAM.TIMER_PARAM_PINGTIME:
                PingMsg(cmd);
                break;
            case (int)TIMER_PARAM.TIMER_PARAM_GAMETIME:
                GameTimeTimerUserCmd g = MySerializer.Deserialize<GameTimeTimerUserCmd>(cmd.body);
                UnitySingleton<GameApp>.Instance.ServerTime = g.qwGameTime;
                UnitySingleton<GameApp>.Instance.UTCServerTime = g.qwUTCGameTime;
                Helper.LogWarning.Invoke("This is a Time cmd.");
                break;
            case (int)TIMER_PARAM.TIMER_PARAM_REQUESTGAMETIME:
                UserGameTimeTimerUserCmd msgC = new UserGameTimeTimerUserCmd();
                msgC.qwGameTime = UnitySingleton<GameApp>.Instance.ServerTime;
                // The reply always goes through NetManager's GameNet, even when this instance is a
                // different BaseNet.
                UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(msgC));
                Helper.LogWarning.Invoke("This is a Request Time cmd.");
                break;
        }
    }

    private void PingMsg(CmdInfo cmd)
    {
        stPingTimeTimerUserCmd msgPing = MySerializer.Deserialize<stPingTimeTimerUserCmd>(cmd.body);
        // The ping is the current ServerTime minus the time echoed in the message. For example,
        // 5000 - 4950 gives a TimePing of 50.
        GameApp.TimePing = UnitySingleton<GameApp>.Instance.ServerTime - msgPing.dwTime;
        UnitySingleton<NetManager>.Instance.SetHeartbeat();
    }

    //读消息头
    public int ReadHead(ref int offset,out uint flags)
    {
        // Reads the 4-byte header at offset from dataBuff in BitConverter byte order. It advances
        // offset by 4 and sets buffState to 1 so that the body is read next.
        getIndex++;
        uint size = System.BitConverter.ToUInt32(dataBuff, offset);
        // For example, a header of 0x40000020 gives flags 0x40000000 (ZIP) and size 0x20, which is
        // 32 bytes.
        flags = (size & 0xffff0000);
        size = size & PACKET_MAX_SIZE;
        offset = offset + 4;
        buffState = 1;
        TestLog.Print("ReadHead : " + size);
        return (int)size;
    }

    public byte[] ReadBody(ref int offset)
    {
        // Copies dataSize bytes from offset. The caller must already have checked that offset +
        // dataSize fits within dataLength.
        byte[] bodyBuf = new byte[dataSize];
        Array.Copy(dataBuff, offset, bodyBuf, 0, dataSize);
        offset = offset + dataSize;
        buffState = 0;
        return bodyBuf;
    }
    #endregion

    #region Send Zone

    void SendTest(byte[] buff, int length)
    {
        if (ClientSocket == null || !ClientSocket.Connected)
        {
            Helper.LogError.Invoke("ClientSocket is null or ClientSocket unConnected.");
            return;
        }
    }

    void Send(byte[] buff, int length)
    {
        if (ClientSocket == null || !ClientSocket.Connected)
        {
            // The early return only happens while the current scene name contains "map".
            // Elsewhere, a missing socket surfaces as an exception in the try block below, and the
            // catch calls Quit.
            if (SceneManager.Instance.CurrentScene.IndexOf("map") != -1)
            {
                Helper.LogError.Invoke("ClientSocket is null or ClientSocket unConnected.");
                NetManager.Instance.OnOffline();
                return;
            }
        }

        // The lock serializes framing and BeginSend, so frames from different threads do not
        // interleave and the encryption calls run one at a time.
        lock (this)
        {
            try
            {
                byte[] sBuf = SendData(buff, buff.Length);
                ClientSocket.BeginSend(sBuf, 0, sBuf.Length, SocketFlags.None, new AsyncCallback(SendCallback), ClientSocket);
                // Waits on the shared sendDone event, which SendCallback sets when a send
                // completes or fails.
                sendDone.WaitOne();
            }
            catch (Exception ex)
            {
                Helper.LogError.Invoke(ex.Message);
                Quit();
            }
        }
    }

    private byte[] SendData(byte[] buff, int length)
    {
        byte[] buffInfo;

        uint flags = 0;
        
        // The frame is a 4-byte header plus the payload, rounded up to a multiple of 8 for block
        // encryption. For example, a 10-byte payload gives 14 bytes, which becomes 16.
        int len = length + 4;

        len = (len + 7) & (~7); 

        buffInfo = new byte[len];

        uint headValue;
        // The header holds the frame length minus the header itself (12 in the example) with
        // PACKET_FLAG_ENC always set. The padding bytes stay zero.
        headValue = (uint)(len - HeadSize) | flags;
        headValue = headValue | PACKET_FLAG_ENC;

        BitConverter.GetBytes(headValue).CopyTo(buffInfo, 0);

        buff.CopyTo(buffInfo, 4);

        int count = len / 8;
        // RC5 takes priority while bLoginSend is true. XOR with xorKey applies only after login
        // sending is switched off and SetGatewayInitOK has run. With neither set, the frame is
        // sent as plain bytes.
        if (bLoginSend)
        {
            MyRC5Key key = new MyRC5Key();
            Byte[] bKey = new Byte[16];
            bKey = GetKey(loginkey, 16);
            key = MyRC5.RC5_32_set_key(bKey);
            bKey = null;
            for (int i = 0; i < count; i++)
            {
                MyRC5.RC5_32_encrypt(ref buffInfo, (i * 8), key);
            }
        }
        else if (bGatewayInitOK)
        {
            MyRC5.XOR4_encrypt(ref buffInfo, len, xorKey);
        }

        return buffInfo;
    }

    private void SendCallback(IAsyncResult ar)
    {
        try
        {
            SocketError SE;
            
            int len = ClientSocket.EndSend(ar, out SE);
            msgTotalBytes += (UInt64)len;
            // sendDone is set on both the success and failure paths, so the thread waiting in Send
            // is always released.
            sendDone.Set();
            TestLog.Print("Socket Send: " + SE + ". send bytes: " + len);
        }
        catch (Exception e)
        {
            TestLog.Print("Exception SendCallback: " + e.Data);
            sendDone.Set();

            Quit();
        }
    }
    #endregion

    public void SetUseLoginServerFirstKey()
    {
        // Replaces loginkey with a fixed 16-byte table, which GetKey reads whenever an RC5 key is
        // built.
        loginkey.Clear();
        Byte[] byLogin = new Byte[] { 
             0x00, 0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,
  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00
        };
        for (int i = 0; i < 16; i++) 
	 {
	     loginkey.Add(byLogin[i]);
	 }

    }

    public void SetUseGatewayServerFirstKey()
    {
        loginkey.Clear();

        Byte[] byLogin = new Byte[] { 
             0x00, 0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,
  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00
        };
        for (int i = 0; i < 16; i++)
        {
            loginkey.Add(byLogin[i]);
        }

    }

    private byte[] GetKey(List<byte> origin, int len)
    {
        // Returns exactly len bytes. A shorter origin leaves the tail as zero, so 10 bytes give 16
        // with the last 6 zero, and a longer origin is truncated.
        byte[] _bKey = new byte[len];
        for (int i = 0; i < len; i++)
        {
            if (i >= origin.Count)
                break;
            _bKey[i] = origin[i];
        }
        return _bKey;
    }

    #region Read Zone

    public byte[] ReadBodyOld(int offset)
    {
        // dataSize here comes from ReadHeadOld and includes the 4 bytes that followed the size in
        // the first block. The body is read from RecvBuff, bounded by recvBuffSize.
        int bodySize = dataSize - 4;
        if (offset + bodySize > recvBuffSize)
        {
            Helper.LogError.Invoke("长度不足.  offset:" + offset + " .dataSize:" + dataSize + " .recvBuffSize:" + recvBuffSize);
            return null;
        }

        byte[] tempBuf = null;
        byte[] msgBuf = new byte[bodySize]; 
        int tSize = 0;

        if (encryption == 1)
        {
            // The decrypted span is rounded up to whole blocks, then cut back to bodySize. For
            // example, a 10-byte body decrypts 16 bytes and keeps the first 10.
            tSize = (bodySize +7) & (~7);
            tempBuf = new byte[tSize];
            Array.Copy(RecvBuff, offset, tempBuf, 0, tSize);
            int count = tSize / 8;
            MyRC5Key key = new MyRC5Key();
            Byte[] bKey = new Byte[16];
            bKey = GetKey(loginkey, 16);
            key = MyRC5.RC5_32_set_key(bKey);
            bKey = null;
            for (int i = 0; i < count; i++)
            {
                MyRC5.RC5_32_decrypt(ref tempBuf, (i * 8), key);
            }
        }
        else if (encryption == 2)
        {
            if (bGatewayInitOK)
            {
                tSize = (bodySize + 7) & (~7);
                tempBuf = new byte[tSize];
                Array.Copy(RecvBuff, offset, tempBuf, 0, tSize);
                MyRC5.XOR4_encrypt(ref tempBuf, tSize, xorKey);
            }
        }
        else
        {
            Array.Copy(RecvBuff, offset, msgBuf, 0, bodySize);
            return msgBuf;
        }

        Array.Copy(tempBuf, 0, msgBuf, 0, bodySize);
        tempBuf = null;

        return msgBuf;
    }

    #endregion

    public int ReadHeadOld(int offset, out uint flags)
    {
        // Decodes only the first 8-byte block at offset in RecvBuff to get the size. It records in
        // encryption which cipher ReadBodyOld must apply to the rest.
        getIndex++;
        byte[] tempBuf = new byte[8];
        Array.Copy(RecvBuff, offset, tempBuf, 0, 8);
        encryption = 0;
        if (bLoginRecv)
        {
            encryption = 1;
            MyRC5Key key = new MyRC5Key();
            Byte[] bKey = new Byte[16];
            bKey = GetKey(loginkey, 16);
            key = MyRC5.RC5_32_set_key(bKey);
            bKey = null;
            MyRC5.RC5_32_decrypt(ref tempBuf, 0, key);
        }
        else if (bGatewayInitOK)
        {
            MyRC5.XOR4_encrypt(ref tempBuf, 8, xorKey);
            encryption = 2;
        }

        uint size = System.BitConverter.ToUInt32(tempBuf, 0);

        flags = (size & 0xffff0000);

        size = size & PACKET_MAX_SIZE;
        buffState = 1;
        // The 4 bytes after the size word in the decoded block are kept in DataTemp.
        Array.Copy(tempBuf, 4, DataTemp, 0, 4);

        Helper.Log.Invoke("Next Msg:[" + getIndex + "]. this msg len is:　" + size);
        return (int)size; 
    }

    byte[] DataTemp = new byte[4];
    byte[] temps = new byte[4];

    public void SendNoCRC(byte[] buff)
    {
        // Writes MsgOffset + sendIndex into payload bytes 2 to 5, then increments the index. For
        // example, with MsgOffset 100 and sendIndex 3, it writes 103 and sendIndex becomes 4.
        // Payloads of 6 bytes or fewer are sent without the stamp but still use up an index.
        temps = BitConverter.GetBytes((uint)(MsgOffset + sendIndex++));
        if (buff.Length > 6)
        {
            buff[2] = temps[0];
            buff[3] = temps[1];
            buff[4] = temps[2];
            buff[5] = temps[3];
        }
        Send(buff, buff.Length);
    }

    public void Send(byte[] buff)
    {
        // Same sequence stamping as SendNoCRC. The buffer is then deserialized into MSGC2LOGIC
        // only so its crclen and crc32 fields can be filled in.
        temps = BitConverter.GetBytes((uint)(MsgOffset + sendIndex++));
        if (buff.Length > 6)
        {
            buff[2] = temps[0];
            buff[3] = temps[1];
            buff[4] = temps[2];
            buff[5] = temps[3];
        }
        MSGC2LOGIC msgL = MySerializer.Deserialize<MSGC2LOGIC>(buff);
        uint crc32=0;
        msgL.crclen = (uint)buff.Length;
        msgL.crc32 = 0;
        // The total length goes into bytes 10 to 13 before the checksum is computed, so the CRC
        // covers it. Both fields are written only when the payload is longer than 14 bytes.
        if (msgL.crclen > 14)
        {
            temps = BitConverter.GetBytes(msgL.crclen);
            buff[10] = temps[0];
            buff[11] = temps[1];
            buff[12] = temps[2];
            buff[13] = temps[3];
        }
        // The CRC runs over the whole buffer, including bytes 6 to 9 as they stand at that moment.
        // Those bytes are then overwritten with the result.
        CRC.DataCrc32(buff, msgL.crclen, ref crc32);
        msgL.crc32 = crc32;
        if (msgL.crclen > 14)
        {
            temps = BitConverter.GetBytes(msgL.crc32);
            buff[6] = temps[0];
            buff[7] = temps[1];
            buff[8] = temps[2];
            buff[9] = temps[3];
        }
        
		Send(buff, buff.Length);
    }
}
