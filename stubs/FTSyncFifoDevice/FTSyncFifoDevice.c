/*
 * Stand-in for the native FTSyncFifoDevice.dll that Device imports: no USB board can be had
 * here, so this library is one board held in memory, with the register layout of the program's
 * DAC class (LanraLor/src/DAC.cs):
 *   SPI registers: 1 power (bit0 device, bit1 DAC), 2 clocks (bit0 clock, bit1 LVDS clock),
 *     3 data enable, 4 gain adjust, 5 temperature readout, 6 LMX enable, 7 number of bits;
 *   FPGA registers: 0 status (bit0 loaded; 0 while the FPGA is held in reset), 1 control
 *     (bit0 dual port, bit1 playing), 2..5 sample count, LSB first;
 *   SPI registers 0x20..0x9F: the on-chip pattern, 64 samples LSB first;
 *   I2C: an EEPROM at 0x50 holding the board ID string "name,memory depth in samples".
 * It opens in MPSSE mode (registers); FIFO transfers need FIFO mode and are looped back, so what
 * was sent can be received again.
 */
#include <stdlib.h>
#include <string.h>

enum { OK = 0, FTDI = 1, NoDevice = 2, WriteFailed = 4, ReadFailed = 5, NullDevice = 7, BadArg = 8 };
enum { MPSSE = 0, FIFO = 1 };

#define EEPROM_ADDRESS 0x50

typedef struct {
    int open;
    int mode;
    unsigned char spi[256];
    unsigned char fpga[256];
    int fpgaAddress;
    int i2cAddress;
    int i2cStarted;
    int i2cPointer;
    unsigned char *fifo;
    size_t fifoLen;
    size_t fifoCap;
} board_t;

static const char serialNumber[] = "LT000001";
static const char description[] = "DC2085 SYNC FIFO A";
static const char boardId[] = "DC2085A,1048576";
static board_t board;
static char lastError[256] = "";

static int fail(int code, const char *message)
{
    strncpy(lastError, message, sizeof(lastError) - 1);
    return code;
}

/* Every call on a handle starts here: the handle must be the open board, in the given mode. */
static int check(void *device, int mode)
{
    if (device == NULL || device != &board || !board.open)
        return fail(NullDevice, "null device");
    if (mode == MPSSE && board.mode != MPSSE)
        return fail(FTDI, "register access needs MPSSE mode");
    if (mode == FIFO && board.mode != FIFO)
        return fail(WriteFailed, "FIFO transfer needs FIFO mode");
    return OK;
}

static void copyString(char *out, int nChars, const char *value)
{
    if (nChars <= 0)
        return;
    strncpy(out, value, nChars - 1);
    out[nChars - 1] = 0;
}

static void *openBoard(void)
{
    if (board.open) {
        fail(NoDevice, "the device is already open");
        return NULL;
    }
    memset(board.spi, 0, sizeof(board.spi));
    memset(board.fpga, 0, sizeof(board.fpga));
    board.spi[2] = 0x03;
    board.spi[6] = 0x01;
    board.spi[7] = 16;
    board.fpga[0] = 0x01;
    board.open = 1;
    board.mode = MPSSE;
    board.fifoLen = 0;
    board.i2cStarted = 0;
    return &board;
}

void *LFT_OpenByDescription(const char *descriptions)
{
    if (descriptions[0] == 0)
        return openBoard();
    for (const char *d = descriptions; *d; d += strlen(d) + 1) {
        if (strstr(description, d))
            return openBoard();
    }
    fail(NoDevice, "no device matches the descriptions");
    return NULL;
}

void *LFT_OpenBySerialNumber(const char *serial)
{
    if (strcmp(serial, serialNumber) == 0)
        return openBoard();
    fail(NoDevice, "no device has this serial number");
    return NULL;
}

void LFT_GetSerialNumber(void *device, int nChars, char *out)
{
    copyString(out, nChars, check(device, -1) == OK ? serialNumber : "");
}

void LFT_GetDescription(void *device, int nChars, char *out)
{
    copyString(out, nChars, check(device, -1) == OK ? description : "");
}

int LFT_Close(void *device)
{
    int e = check(device, -1);
    if (e == OK) {
        board.open = 0;
        free(board.fifo);
        board.fifo = NULL;
        board.fifoLen = board.fifoCap = 0;
    }
    return e;
}

int LFT_SetMode(void *device, int mode)
{
    int e = check(device, -1);
    if (e != OK)
        return e;
    if (mode != MPSSE && mode != FIFO)
        return fail(BadArg, "bad mode");
    board.mode = mode;
    return OK;
}

int LFT_Purge(void *device)
{
    int e = check(device, -1);
    if (e == OK)
        board.fifoLen = 0;
    return e;
}

void LFT_GetErrorInfo(int nChars, char *message)
{
    copyString(message, nChars, lastError);
}

/* ---------------------------------------------------------------- FIFO (looped back) */

int LFT_FIFOSendBytes(void *device, int nBytes, const unsigned char *data)
{
    int e = check(device, FIFO);
    if (e != OK)
        return e;
    if (nBytes < 0)
        return fail(BadArg, "bad count");
    if (board.fifoLen + nBytes > board.fifoCap) {
        size_t cap = (board.fifoLen + nBytes) * 2;
        unsigned char *grown = realloc(board.fifo, cap);
        if (!grown)
            return fail(WriteFailed, "out of memory");
        board.fifo = grown;
        board.fifoCap = cap;
    }
    memcpy(board.fifo + board.fifoLen, data, nBytes);
    board.fifoLen += nBytes;
    return OK;
}

int LFT_FIFOSendUShorts(void *device, int nShorts, const short *data)
{
    return LFT_FIFOSendBytes(device, nShorts < 0 ? -1 : 2 * nShorts, (const unsigned char *)data);
}

static int receive(void *device, int nBytes, unsigned char *data, int *nRead, int unit)
{
    int e = check(device, FIFO);
    if (e == WriteFailed)
        return fail(ReadFailed, "FIFO transfer needs FIFO mode");
    if (e != OK)
        return e;
    if (nBytes < 0)
        return fail(BadArg, "bad count");
    size_t n = (size_t)nBytes < board.fifoLen ? (size_t)nBytes : board.fifoLen;
    n -= n % unit;
    memcpy(data, board.fifo, n);
    memmove(board.fifo, board.fifo + n, board.fifoLen - n);
    board.fifoLen -= n;
    *nRead = (int)(n / unit);
    return OK;
}

int LFT_FIFOReceiveBytes(void *device, int nBytes, unsigned char *data, int *nRead)
{
    return receive(device, nBytes, data, nRead, 1);
}

int LFT_FIFOReceiveUShorts(void *device, int nShorts, short *data, int *nRead)
{
    return receive(device, nShorts < 0 ? -1 : 2 * nShorts, (unsigned char *)data, nRead, 2);
}

/* ---------------------------------------------------------------- FPGA registers and I2C */

int LFT_FPGASetReset(void *device, int pinState)
{
    int e = check(device, MPSSE);
    if (e == OK && pinState == 0)
        memset(board.fpga, 0, sizeof(board.fpga));
    else if (e == OK)
        board.fpga[0] = 0x01;
    return e;
}

int LFT_FPGAWriteAddress(void *device, int address)
{
    int e = check(device, MPSSE);
    if (e != OK)
        return e;
    if (address < 0 || address > 255)
        return fail(BadArg, "bad FPGA address");
    board.fpgaAddress = address;
    return OK;
}

int LFT_FPGAWriteData(void *device, unsigned char data)
{
    int e = check(device, MPSSE);
    if (e == OK && board.fpgaAddress != 0)
        board.fpga[board.fpgaAddress] = data;
    return e;
}

int LFT_FPGAReadData(void *device, unsigned char *data)
{
    int e = check(device, MPSSE);
    if (e == OK)
        *data = board.fpga[board.fpgaAddress];
    return e;
}

int LFT_FPGAI2CSetAddress(void *device, int address)
{
    int e = check(device, MPSSE);
    if (e == OK)
        board.i2cAddress = address;
    return e;
}

int LFT_FPGAI2CStart(void *device)
{
    int e = check(device, MPSSE);
    if (e != OK)
        return e;
    if (board.i2cAddress != EEPROM_ADDRESS)
        return fail(FTDI, "no I2C acknowledge");
    board.i2cStarted = 1;
    return OK;
}

int LFT_FPGAI2CStop(void *device)
{
    int e = check(device, MPSSE);
    if (e == OK)
        board.i2cStarted = 0;
    return e;
}

/* The first byte written after a start sets the EEPROM's read pointer. */
int LFT_FPGAI2CWrite(void *device, unsigned char data, int ackReq)
{
    (void)ackReq;
    int e = check(device, MPSSE);
    if (e != OK)
        return e;
    if (!board.i2cStarted)
        return fail(FTDI, "I2C write without start");
    board.i2cPointer = data;
    return OK;
}

static int eepromRead(void *device, int nBytes, unsigned char *data)
{
    int e = check(device, MPSSE);
    if (e != OK)
        return e;
    if (!board.i2cStarted)
        return fail(FTDI, "I2C read without start");
    if (nBytes < 0)
        return fail(BadArg, "bad count");
    for (int i = 0; i < nBytes; ++i, ++board.i2cPointer)
        data[i] = board.i2cPointer < (int)sizeof(boardId) ? boardId[board.i2cPointer] : 0xFF;
    return OK;
}

int LFT_FPGAI2CRead(void *device, unsigned char *data, int ackType)
{
    (void)ackType;
    return eepromRead(device, 1, data);
}

int LFT_FPGAI2CReadBytes(void *device, int nBytes, unsigned char *data)
{
    return eepromRead(device, nBytes, data);
}

int LFT_FPGAI2CReadString(void *device, int nChars, char *data)
{
    int e = eepromRead(device, nChars - 1, (unsigned char *)data);
    if (e == OK) {
        data[nChars - 1] = 0;
        for (int i = 0; i < nChars - 1; ++i)
            if ((unsigned char)data[i] == 0xFF)
                data[i] = 0;
    }
    return e;
}

/* ---------------------------------------------------------------- SPI registers */

static int spiRange(void *device, int address, int numBytes)
{
    int e = check(device, MPSSE);
    if (e != OK)
        return e;
    if (numBytes < 0 || address < 0 || address + numBytes > (int)sizeof(board.spi))
        return fail(BadArg, "bad SPI address or count");
    return OK;
}

int LFT_SPISetChipSelect(void *device, int pinState)
{
    (void)pinState;
    return check(device, MPSSE);
}

int LFT_SPIReadBytes(void *device, int address, int numBytes, unsigned char *data)
{
    int e = spiRange(device, address, numBytes);
    if (e == OK)
        memcpy(data, board.spi + address, numBytes);
    return e;
}

int LFT_SPIReadByte(void *device, int address, unsigned char *data)
{
    return LFT_SPIReadBytes(device, address, 1, data);
}

int LFT_SPIWriteBytes(void *device, int address, int numBytes, const unsigned char *data)
{
    int e = spiRange(device, address, numBytes);
    if (e == OK)
        memcpy(board.spi + address, data, numBytes);
    return e;
}

int LFT_SPIWriteByte(void *device, int address, unsigned char data)
{
    return LFT_SPIWriteBytes(device, address, 1, &data);
}

/* 16-bit values go out LSB first, so each takes two register bytes. */
int LFT_SPIWriteUShorts(void *device, int address, int numShorts, const short *data)
{
    int e = spiRange(device, address, numShorts < 0 ? -1 : 2 * numShorts);
    if (e != OK)
        return e;
    for (int i = 0; i < numShorts; ++i) {
        board.spi[address + 2 * i] = (unsigned short)data[i] & 0xFF;
        board.spi[address + 2 * i + 1] = (unsigned short)data[i] >> 8;
    }
    return OK;
}
