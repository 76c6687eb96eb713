/*
 * Stand-in of the native driver and its analog-output module, for running the library on a
 * machine that has no module. It is not the maker's driver: it keeps the module's state in
 * memory and exports the entry points that src/pac9028W.cs imports. The build compiles it under
 * the file name held by the constant lib there (see driver.targets).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SLOTS 8
#define CHANNELS 8
#define FRAM_BLOCKS 4
#define FRAM_SIZE 256

#define LIB_VERSION 0x100
#define FIRMWARE_VERSION 0x100
#define NOMINAL_GAIN 0x8000

/* Status codes: 0 is no error, each out-of-range argument has its own. */
#define NO_ERROR 0
#define SLOT_ERROR 1
#define CHANNEL_ERROR 2
#define FRAM_ERROR 3

enum { AO, POWER_ON, SAFE, KINDS };

struct slot_state
{
    short last_output_status;
    short power_on_status;
    short float_gain[KINDS][CHANNELS];
    float float_value[KINDS][CHANNELS];
    short hex_gain[KINDS][CHANNELS];
    short hex_value[KINDS][CHANNELS];
    short wdt_enabled;
    unsigned int wdt_timeout;
    int wdt_overwrite;
    long long wdt_start;
    short wdt_expired;
    unsigned char fram[FRAM_BLOCKS][FRAM_SIZE];
};

static struct slot_state slots[SLOTS];

static short check(int slot, int ch)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    if ((unsigned)ch >= CHANNELS) return CHANNEL_ERROR;
    return NO_ERROR;
}

static short write_float(int kind, int slot, int ch, short gain, float value)
{
    short status = check(slot, ch);
    if (status == NO_ERROR)
    {
        slots[slot].float_gain[kind][ch] = gain;
        slots[slot].float_value[kind][ch] = value;
    }
    return status;
}

static void read_float(int kind, int slot, int ch, short *gain, float *value)
{
    if (check(slot, ch) != NO_ERROR) return;
    *gain = slots[slot].float_gain[kind][ch];
    *value = slots[slot].float_value[kind][ch];
}

static short write_hex(int kind, int slot, int ch, short gain, short value)
{
    short status = check(slot, ch);
    if (status == NO_ERROR)
    {
        slots[slot].hex_gain[kind][ch] = gain;
        slots[slot].hex_value[kind][ch] = value;
    }
    return status;
}

static void read_hex(int kind, int slot, int ch, short *gain, short *value)
{
    if (check(slot, ch) != NO_ERROR) return;
    *gain = slots[slot].hex_gain[kind][ch];
    *value = slots[slot].hex_value[kind][ch];
}

static short output_status(int slot, short status)
{
    if ((unsigned)slot < SLOTS) slots[slot].last_output_status = status;
    return status;
}

static long long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (long long)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

static void wdt_check(struct slot_state *s)
{
    if (s->wdt_enabled && now_ms() - s->wdt_start > s->wdt_timeout) s->wdt_expired = 1;
}

static short fram_check(int slot, int block, int address)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    if ((unsigned)block >= FRAM_BLOCKS || (unsigned)address >= FRAM_SIZE) return FRAM_ERROR;
    return NO_ERROR;
}

short pac_i9028W_GetLibVersion(void) { return LIB_VERSION; }

void pac_i9028W_GetLibDate(unsigned char *libDate)
{
    static const char months[] = "JanFebMarAprMayJunJulAugSepOctNovDec";
    const char *date = __DATE__; /* "Mmm dd yyyy", the day padded with a space */
    int month = 1;
    while (strncmp(months + 3 * (month - 1), date, 3) != 0) month++;
    sprintf((char *)libDate, "%04d-%02d-%02d", atoi(date + 7), month, atoi(date + 4));
}

short pac_i9028W_GetFirmwareVersion(int slot, short *ver)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    *ver = FIRMWARE_VERSION;
    return NO_ERROR;
}

short pac_i9028W_Init(int slot) { return (unsigned)slot < SLOTS ? NO_ERROR : SLOT_ERROR; }

short pac_i9028W_GetModuleLastOutputStatus(int slot)
{
    return (unsigned)slot < SLOTS ? slots[slot].last_output_status : SLOT_ERROR;
}

short pac_i9028W_SetPowerOnEnStatus(int slot, short status)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    slots[slot].power_on_status = status;
    return NO_ERROR;
}

short pac_i9028W_GetPowerOnEnStatus(int slot, short *status)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    *status = slots[slot].power_on_status;
    return NO_ERROR;
}

short pac_i9028W_GetPowerOnBlock(int slot)
{
    short block = 0;
    if ((unsigned)slot >= SLOTS) return block;
    for (int ch = 0; ch < CHANNELS; ch++)
        if (slots[slot].float_value[POWER_ON][ch] != 0 || slots[slot].hex_value[POWER_ON][ch] != 0)
            block |= 1 << ch;
    return block;
}

short pac_i9028W_WriteAO(int slot, int ch, short gain, float aoData)
{
    return output_status(slot, write_float(AO, slot, ch, gain, aoData));
}

void pac_i9028W_ReadAO(int slot, int ch, short *gain, float *aoData) { read_float(AO, slot, ch, gain, aoData); }

short pac_i9028W_WritePowerOn_AO(int slot, int ch, short gain, float aoData)
{
    return write_float(POWER_ON, slot, ch, gain, aoData);
}

void pac_i9028W_ReadPowerOn_AO(int slot, int ch, short *gain, float *aoData)
{
    read_float(POWER_ON, slot, ch, gain, aoData);
}

short pac_i9028W_WriteSafe_AO(int slot, int ch, short gain, float aoData)
{
    return write_float(SAFE, slot, ch, gain, aoData);
}

void pac_i9028W_ReadSafe_AO(int slot, int ch, short *gain, float *aoData) { read_float(SAFE, slot, ch, gain, aoData); }

short pac_i9028W_WriteAOHex(int slot, int ch, short gain, short aoHex)
{
    return output_status(slot, write_hex(AO, slot, ch, gain, aoHex));
}

void pac_i9028W_ReadAOHex(int slot, int ch, short *gain, short *aoHex) { read_hex(AO, slot, ch, gain, aoHex); }

short pac_i9028W_WritePowerOnHex_AO(int slot, int ch, short gain, short aoHex)
{
    return write_hex(POWER_ON, slot, ch, gain, aoHex);
}

void pac_i9028W_ReadPowerOnHex_AO(int slot, int ch, short *gain, short *aoHex)
{
    read_hex(POWER_ON, slot, ch, gain, aoHex);
}

short pac_i9028W_WriteSafeHex_AO(int slot, int ch, short gain, short aoHex)
{
    return write_hex(SAFE, slot, ch, gain, aoHex);
}

void pac_i9028W_ReadSafeHex_AO(int slot, int ch, short *gain, short *aoHex) { read_hex(SAFE, slot, ch, gain, aoHex); }

short pac_i9028W_FRAM_WriteByte(int slot, int block, int address, unsigned char data)
{
    short status = fram_check(slot, block, address);
    if (status == NO_ERROR) slots[slot].fram[block][address] = data;
    return status;
}

short pac_i9028W_FRAM_ReadByte(int slot, int block, int address, unsigned char *data)
{
    short status = fram_check(slot, block, address);
    if (status == NO_ERROR) *data = slots[slot].fram[block][address];
    return status;
}

short pac_i9028W_GetModuleWDTStatus(int slot)
{
    if ((unsigned)slot >= SLOTS) return 0;
    wdt_check(&slots[slot]);
    return slots[slot].wdt_expired;
}

short pac_i9028W_GetModuleWDTConfig(int slot, short *enStatus, unsigned int *wdtTimeout, int *ifWDT_Overwrite)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    *enStatus = slots[slot].wdt_enabled;
    *wdtTimeout = slots[slot].wdt_timeout;
    *ifWDT_Overwrite = slots[slot].wdt_overwrite;
    return NO_ERROR;
}

short pac_i9028W_SetModuleWDTConfig(int slot, short enStatus, unsigned int wdtTimeout, int ifWDT_Overwrite)
{
    if ((unsigned)slot >= SLOTS) return SLOT_ERROR;
    slots[slot].wdt_enabled = enStatus;
    slots[slot].wdt_timeout = wdtTimeout;
    slots[slot].wdt_overwrite = ifWDT_Overwrite;
    slots[slot].wdt_start = now_ms();
    return NO_ERROR;
}

void pac_i9028W_ResetModuleWDT(int slot)
{
    if ((unsigned)slot >= SLOTS) return;
    slots[slot].wdt_expired = 0;
    slots[slot].wdt_start = now_ms();
}

void pac_i9028W_RefreshModuleWDT(int slot)
{
    if ((unsigned)slot >= SLOTS) return;
    wdt_check(&slots[slot]);
    slots[slot].wdt_start = now_ms();
}

void pac_i9028W_ReadAO_GainOffset(int slot, int ch, short gain, unsigned short *gVal, short *oVal)
{
    (void)gain;
    if (check(slot, ch) != NO_ERROR) return;
    *gVal = NOMINAL_GAIN;
    *oVal = 0;
}
