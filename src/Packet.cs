/*
 * Writes values into a growable byte buffer and reads them back. readIndex and writeIndex mark the
 * unread span from readIndex up to writeIndex. Add overloads append at writeIndex after
 * GetDataSize grows the array, and the Get methods consume from readIndex, so values must be read
 * back in the same order and with the same types they were written. Add(object) and Get(ref
 * object) handle primitives by TypeCode and other objects through their public instance fields,
 * recursing into nested objects and arrays. MoveDataToHead drops consumed bytes, and GetTemp hands
 * out one shared, pre-sized instance.
 */
#define DEBUG_LEVEL_ERROR

using System;

public class Packet
{
    /// <summary>
    /// Starting capacity of the shared temporary packet; GetDataSize can still grow it.
    /// </summary>
    private const int TEMP_PACKET_SIZE = 16384;//臨時包大小

    /// <summary>
    /// Position of the next byte to read; every Get advances it by the size it consumed.
    /// </summary>
    private int readIndex;
    /// <summary>
    /// One past the last written byte; every Add advances it by the size it wrote.
    /// </summary>
    private int writeIndex;
    /// <summary>
    /// Stays null until the first write or resize; its Length is the capacity, which is usually
    /// larger than writeIndex.
    /// </summary>
    private byte[] data;

    /// <summary>
    /// The single instance handed out by GetTemp, shared by every caller.
    /// </summary>
    private static Packet tmpPack;

    public Packet()
    {
    }

    static Packet()
    {
        // Pre-sizing the buffer here means typical writes into the temp packet need no resize.
        tmpPack = new Packet();
        tmpPack.data = new byte[TEMP_PACKET_SIZE];
    }

    public int ReadIndex
    {
        get
        {
            return this.readIndex;
        }
    }

    public int Length
    {
        get
        {
           // Clamped so that a readIndex past writeIndex reports 0 rather than a negative count.
           return UnityEngine.Mathf.Max(this.writeIndex - this.readIndex, 0);
        }
    }

    /// <summary>
    /// 動態調整數組大小, 不足時依需求大小多配置 32 / 64 / 256 的空間
    /// </summary>
    /// <param name="newSize">需要的大小</param>
    void GetDataSize(int newSize)
    {
        // Nothing is done while the buffer already holds newSize bytes, so existing contents and
        // capacity are kept.
        if (data != null && data.Length >= newSize)
            return;

        // The slack depends on the requested size: newSize 10 gives 10+32=42, newSize 100 gives
        // 100+64=164, and newSize 1000 gives 1000+256=1256. Array.Resize also allocates the first
        // array when data is null and keeps the bytes already written.
        int length = newSize < 64 ? 32 : newSize < 256 ? 64 : 256;
        Array.Resize(ref data, newSize + length);
    }

    public void MoveDataToHead()
    {
        if (data != null)
        {
            // Shifts the unread bytes to index 0. With readIndex 5 and writeIndex 12, the 7 unread
            // bytes move to 0..6 and writeIndex becomes 7, which frees room at the end without
            // reallocating.
            Array.Copy(data, readIndex, data, 0, writeIndex - readIndex);
            writeIndex = writeIndex - readIndex;
        }
        else
        {
            writeIndex = 0;
        }
        readIndex = 0;
    }

    public void MoveDataToHead(int usdsize)
    {
        // Marks usdsize more bytes as consumed before compacting, so the caller can drop a block
        // it has already handled.
        readIndex = readIndex + usdsize;
        MoveDataToHead();

    }
     
    public void Clear()
    {
        // Only the indices reset; the array and its capacity are kept for reuse, and the old bytes
        // stay until they are overwritten.
        readIndex = 0;
        writeIndex = 0;
    }

    private void Add(byte value)
    {
        int size = 1;
        GetDataSize(writeIndex + size);
        data[writeIndex] = value;
        writeIndex += size;
    }

    private byte GetByte()
    {
        int size = 1;
        byte result = 0;

        // Like every fixed-size getter, this checks the array's capacity. When too few bytes
        // remain it returns 0 and leaves readIndex unchanged.
        if (readIndex + size <= data.Length)
        {
            result = (byte)data[readIndex];
            readIndex += size;
        }

        return result;
    }

    private void Add(sbyte value)
    {
        int size = 1;
        GetDataSize(writeIndex + size);
        data[writeIndex] = (byte)value;
        writeIndex += size;
    }

    private sbyte GetSByte()
    {
        int size = 1;
        sbyte result = 0;

        if (readIndex + size <= data.Length)
        {
            result = (sbyte)data[readIndex];
            readIndex += size;
        }

        return result;
    }

    private void Add(char value)
    {
        int size = 2;
        GetDataSize(writeIndex + size);
        // BitConverter uses the machine's byte order and a char takes 2 bytes; GetChar reads it
        // back the same way.
        Array.Copy(BitConverter.GetBytes(value), 0, data, writeIndex, size);
        writeIndex += size;
    }

    private char GetChar()
    {
        int size = 2;
        char result = '\0';

        if (readIndex + size <= data.Length)
        {
            result = (char)BitConverter.ToChar(data, readIndex);
            readIndex += size;
        }

        return result;
    }

    private void Add(bool value)
    {
        int size = 1;
        GetDataSize(writeIndex + size);

        // A bool is stored as a single 1 or 0 byte; GetBool treats any nonzero byte as true.
        if (value)
            data[writeIndex] = (byte)1;
        else
            data[writeIndex] = (byte)0;

        writeIndex += size;
    }

    private bool GetBool()
    {
        int size = 1;
        bool result = false;

        if (readIndex + size <= data.Length)
        {
            if (data[readIndex] != 0)
                result = true;
            else
                result = false;

            readIndex += size;
        }

        return result;
    }

    private void Add(ushort value)
    {
        int size = 2;
        GetDataSize(writeIndex + size);
        // The low byte is written first: 0x1234 is stored as 34 12.
        data[writeIndex++] = (byte)((value >> 0) & 0xFF);
        data[writeIndex++] = (byte)((value >> 8) & 0xFF);
    }

    private ushort GetUShort()
    {
        int size = 2;
        ushort result = 0;

        if (readIndex + size <= data.Length)
        {
            // Puts the little-endian bytes back together, the second byte being the high one.
            result = (ushort)(data[readIndex] | data[readIndex + 1] << 8);
            readIndex += size;
        }

        return result;
    }

    private void Add(short value)
    {
        int size = 2;
        GetDataSize(writeIndex + size);
        data[writeIndex++] = (byte)((value >> 0) & 0xFF);
        data[writeIndex++] = (byte)((value >> 8) & 0xFF);
    }

    private short GetShort()
    {
        int size = 2;
        short result = 0;

        if (readIndex + size <= data.Length)
        {
            // The cast back to short restores the sign: bytes FF FF give 0xFFFF, which becomes -1.
            result = (short)(data[readIndex] | data[readIndex + 1] << 8);
            readIndex += size;
        }

        return result;
    }

    private void Add(uint value)
    {
        int size = 4;
        GetDataSize(writeIndex + size);
        // Written least significant byte first, the same layout GetUInt expects.
        data[writeIndex++] = (byte)((value >> 0) & 0xFF);
        data[writeIndex++] = (byte)((value >> 8) & 0xFF);
        data[writeIndex++] = (byte)((value >> 16) & 0xFF);
        data[writeIndex++] = (byte)((value >> 24) & 0xFF);
    }

    private uint GetUInt()
    {
        int size = 4;
        uint result = 0;

        if (readIndex + size <= data.Length)
        {
            result = ((uint)data[readIndex]) | (((uint)data[readIndex + 1]) << 8) |
                     (((uint)data[readIndex + 2]) << 16) | (((uint)data[readIndex + 3]) << 24);
            readIndex += size;
        }

        return result;
    }

    private void Add(int value)
    {
        int size = 4;
        GetDataSize(writeIndex + size);
        data[writeIndex++] = (byte)((value >> 0) & 0xFF);
        data[writeIndex++] = (byte)((value >> 8) & 0xFF);
        data[writeIndex++] = (byte)((value >> 16) & 0xFF);
        data[writeIndex++] = (byte)((value >> 24) & 0xFF);
    }

    private int GetInt()
    {
        int size = 4;
        int result = 0;

        if (readIndex + size <= data.Length)
        {
            // Shifting the fourth byte into bits 24 to 31 sets the int's sign bit directly, so no
            // extra cast is needed for negative values.
            result = data[readIndex] | (data[readIndex + 1] << 8) | (data[readIndex + 2] << 16) | (data[readIndex + 3] << 24);
            readIndex += size;
        }

        return result;
    }

    private void Add(float value)
    {
        int size = 4;
        GetDataSize(writeIndex + size);
        // Floats, doubles and 64-bit integers go through BitConverter, so their byte order follows
        // the machine, unlike the hand-packed 16- and 32-bit integers.
        Array.Copy(BitConverter.GetBytes(value), 0, data, writeIndex, size);
        writeIndex += size;
    }

    private float GetFloat()
    {
        int size = 4;
        float result = 0;

        if (readIndex + size <= data.Length)
        {
            result = BitConverter.ToSingle(data, readIndex);
            readIndex += size;
        }

        return result;
    }

    private void Add(ulong value)
    {
        int size = 8;
        GetDataSize(writeIndex + size);
        Array.Copy(BitConverter.GetBytes(value), 0, data, writeIndex, size);
        writeIndex += size;
    }

    private ulong GetULong()
    {
        int size = 8;
        ulong result = 0;

        if (readIndex + size <= data.Length)
        {
            result = BitConverter.ToUInt64(data, readIndex);
            readIndex += size;
        }

        return result;
    }

    private void Add(long value)
    {
        int size = 8;
        GetDataSize(writeIndex + size);
        Array.Copy(BitConverter.GetBytes(value), 0, data, writeIndex, size);
        writeIndex += size;
    }

    private long GetLong()
    {
        int size = 8;
        long result = 0;

        if (readIndex + size <= data.Length)
        {
            result = BitConverter.ToInt64(data, readIndex);
            readIndex += size;
        }

        return result;
    }

    private void Add(double value)
    {
        int size = 8;
        GetDataSize(writeIndex + size);
        Array.Copy(BitConverter.GetBytes(value), 0, data, writeIndex, size);
        writeIndex += size;
    }

    private double GetDouble()
    {
        int size = 8;
        double result = 0;

        if (readIndex + size <= data.Length)
        {
            result = BitConverter.ToDouble(data, readIndex);
            readIndex += size;
        }

        return result;
    }

    private void Add(string value)
    {
        // The string is prefixed with its length in UTF-16 code units as a ushort, so a string
        // must stay within 65535 code units.
        Add((ushort) value.Length);
        int size = value.Length * 2;
        GetDataSize(writeIndex + size);
        // Encoding.Unicode gives 2 bytes per code unit, low byte first. "ab" becomes the prefix 02
        // 00 followed by 61 00 62 00, 6 bytes in all.
        Array.Copy(System.Text.Encoding.Unicode.GetBytes(value), 0, data, writeIndex, size);
        writeIndex += size;
    }

    private string GetString()
    {
        // The length prefix is consumed even when the body does not fit; in that case the result
        // is an empty string.
        int size = GetUShort()*2;
        string result = string.Empty;

        if (readIndex + size <= data.Length)
        {
            result = System.Text.Encoding.Unicode.GetString(data, readIndex, size);
            readIndex += size;
        }

        return result;
    }

    public void Add(object value)
    {
        // Primitive values are written by their TypeCode. TypeCodes with no case here, such as
        // Decimal, write nothing.
        IConvertible convert = value as IConvertible;
        if (convert != null) // 為基礎型別
        {
            switch (convert.GetTypeCode())
            {
                case TypeCode.Boolean:
                    this.Add(((bool)value));
                    break;
                case TypeCode.Char:
                    this.Add(((char)value));
                    break;
                case TypeCode.SByte:
                    this.Add(((sbyte)value));
                    break;
                case TypeCode.Byte:
                    this.Add(((byte)value));
                    break;
                case TypeCode.Int16:
                    this.Add(((short)value));
                    break;
                case TypeCode.UInt16:
                    this.Add(((ushort)value));
                    break;
                case TypeCode.Int32:
                    this.Add(((int)value));
                    break;
                case TypeCode.UInt32:
                    this.Add(((uint)value));
                    break;
                case TypeCode.Int64:
                    this.Add(((long)value));
                    break;
                case TypeCode.UInt64:
                    this.Add(((ulong)value));
                    break;
                case TypeCode.Single:
                    this.Add(((float)value));
                    break;
                case TypeCode.Double:
                    this.Add(((double)value));
                    break;
                case TypeCode.DateTime:
                    // A DateTime is stored as its OLE Automation date double and read back with
                    // FromOADate.
                    this.Add(((DateTime)value).ToOADate());
                    break;
                case TypeCode.String:
                    this.Add(((string)value));
                    break;
            }
        }
        else // 非基礎型別, 用遞迴取得
        {
            // Any other object is written as its public instance fields in the order GetFields
            // returns them, and Get walks the same list to read them back.
            System.Reflection.FieldInfo[] fields = value.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < fields.Length; ++i)
            {
                if (fields[i].FieldType.IsArray)
                {
                    // Array elements are written one after another with no length, so the reader
                    // must already know how many there are. A null array writes nothing.
                    Array array = ((Array)fields[i].GetValue(value));
                    if (array != null)
                        for (int j = 0; j < array.Length; j++)
                        {
                            this.Add(((Array)fields[i].GetValue(value)).GetValue(j));
                        }
                }
                else if (fields[i].IsLiteral == false)
                {
                    object fieldValue = fields[i].GetValue(value);
                    // A null string field is written as an empty string, which leaves its 0 length
                    // prefix in the stream.
                    if (fieldValue == null && fields[i].FieldType == typeof(string))
                        fieldValue = string.Empty;
                    this.Add(fieldValue);
                }
            }
        }
    }

    private void Get(ref object value)
    {
        // The incoming value decides what is read: a primitive is replaced by a freshly read value
        // of the same type, and an object has its fields filled in place.
        IConvertible convert = value as IConvertible;
        if (convert != null)
        {
            switch (convert.GetTypeCode())
            {
                case TypeCode.Boolean:
                    value = this.GetBool();
                    break;
                case TypeCode.Char:
                    value = this.GetChar();
                    break;
                case TypeCode.SByte:
                    value = this.GetSByte();
                    break;
                case TypeCode.Byte:
                    value = this.GetByte();
                    break;
                case TypeCode.Int16:
                    value = this.GetShort();
                    break;
                case TypeCode.UInt16:
                    value = this.GetUShort();
                    break;
                case TypeCode.Int32:
                    value = this.GetInt();
                    break;
                case TypeCode.UInt32:
                    value = this.GetUInt();
                    break;
                case TypeCode.Int64:
                    value = this.GetLong();
                    break;
                case TypeCode.UInt64:
                    value = this.GetULong();
                    break;
                case TypeCode.Single:
                    value = this.GetFloat();
                    break;
                case TypeCode.Double:
                    value = this.GetDouble();
                    break;
                case TypeCode.DateTime:
                    value = DateTime.FromOADate(this.GetDouble());
                    break;
                case TypeCode.String:
                    value = this.GetString();
                    break;
            }
        }
        else
        {
            System.Reflection.FieldInfo[] fields = value.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < fields.Length; ++i)
            {
                if (fields[i].FieldType.IsArray)
                {
                    Array array = ((Array)fields[i].GetValue(value));

                    //handle array is null
                    if (array == null) {                        
                        // A null array field gets its length from a myatt attribute's arrayLen,
                        // and a new array of the element type is created and stored in the field.
                        // Without that attribute the array stays null and nothing is read for it.
                        var att = fields[i].GetCustomAttributes(false);
                        int arrayLen = 0;
                        for (int k = 0; k < att.Length; ++k) {
                            if (att[k].GetType() == typeof(myatt)) {
                                var info = att[k] as myatt;
                                arrayLen = info.arrayLen;
                                //set array len and assign
                                array = Array.CreateInstance(fields[i].FieldType.GetElementType(), arrayLen);
                                fields[i].SetValue(value, array);
                                break;
                            }
                        }
                    }
                    
                    if (array != null)
                        for (int j = 0; j < array.Length; j++)
                        {
                            object instance = array.GetValue(j);
                            // Missing elements are created first, as an empty string or through
                            // Activator, so that their type can drive the read.
                            if (instance == null)
                            {
                                Type elementType = fields[i].FieldType.GetElementType();
                                instance = elementType == typeof(string) ? (object)string.Empty : Activator.CreateInstance(elementType);
                            }
                            this.Get(ref instance);
                            array.SetValue(instance, j);
                        }
                }
                else if (fields[i].IsLiteral == false)
                {
                    object instance = fields[i].GetValue(value);
                    this.Get(ref instance);
                    // Value-type fields come back from GetValue as boxed copies, so the filled
                    // copy has to be stored again or the read would be lost.
                    fields[i].SetValue(value, instance); //這步會複製一次回去...
                }
            }
        }
    }

    public T Get<T>(T defaultValue)
    {
        // The default value sets the type to read and is the object filled in; for reference types
        // that same instance is returned.
        object value = defaultValue;
        Get(ref value);

        return (T)value;
    }

    /// <summary>
    /// Get(T) from a fresh value: an empty string, T's default, or a new instance of a class (one
    /// without a parameterless constructor, like HEVector3, is made with its fields zeroed).
    /// </summary>
    public T Get<T>()
    {
        Type type = typeof(T);
        if (type == typeof(string))
            return Get((T)(object)string.Empty);
        if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
            return Get(Activator.CreateInstance<T>());
        return Get((T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
    }

    public void Add(byte[] value, int index, int length)
    {
        // Invalid arguments are ignored silently and nothing is written.
        if (index < 0) {
            return;
        }
        if (length == 0 ) {
            return;
        }
        if (value == null) {
            return;
        }
        if (value.Length < (index + length)) {
            return;
        }
        GetDataSize(writeIndex + length);
        Array.Copy(value, index, data, writeIndex, length);
        writeIndex += length;
    }

    public byte[] GetBytes(int length, bool compressed = false)
    {
        byte[] ret = null;
        if (length == 0)
        {
            return ret;
        }

        // This bound uses writeIndex, so only written bytes can be taken. Asking for 0 bytes or
        // more than remain returns null and consumes nothing.
        if (readIndex + length <= writeIndex)
        {
            if (compressed)
            {
                // The length counts compressed bytes in the buffer; the returned array is what
                // zlibUtils.DeCompress produces from them.
                ret = zlibUtils.DeCompress(data, readIndex, length);
            }
            else
            {
                ret = new byte[length];
                Array.Copy(data, readIndex, ret, 0, length);
            }
            // readIndex advances by the stored length in both modes.
            readIndex += length;
        }

        return ret;
    }

    public byte[] GetData()
    {
        // Returns the internal array itself, not a copy; it starts at index 0, not readIndex, and
        // can run past writeIndex.
        return data;
    }
    

    public void XOR(byte code)
    {
        // Flips every byte of the array, unused capacity included; applying the same code again
        // restores the bytes.
        for (int i = 0; i < data.Length; ++i)
        {
            data[i] = (byte)(data[i] ^ code);
        }

    }

    public void XOR(byte code, int sz)
    {
        // Flips only the last sz bytes written, such as a block that was just appended.
        for (int i = (writeIndex - sz); i < writeIndex; ++i)
        {
            data[i] = (byte)(data[i] ^ code);
        }
    }

    public void Add(Packet src, int length)
    {
        if (length <= 0)
        {
            return;
        }
        // Copies nothing unless src holds at least length unread bytes.
        if (src.Length < length)
        {
            return;
        }
        GetDataSize(writeIndex + length);
        Array.Copy(src.data, src.readIndex, data, writeIndex, length);
        // The copied bytes are consumed from src, so they move from one packet to the other.
        src.readIndex += length;
        writeIndex += length;
    }

    public static Packet GetTemp(){
        // Every call clears the same shared instance, so a later GetTemp wipes what an earlier
        // caller wrote into it.
        tmpPack.Clear();
        return tmpPack;
    }
}
