/* Stand-in for the iOS device's native side: the "__Internal" functions that IOSSDKParent imports from the app's
   native plug-in on the phone. The Player's build compiles it with the machine's cc into libios_native.so beside its
   binaries, and the Player maps "__Internal" to it when it runs as an iPhone player (IOSNative.cs). It keeps the
   callback object's name and method; the battery level (0 to 1) and the two signal readings are values that the host
   or a test sets through the Set functions. */
#include <stddef.h>
#include <string.h>

static char callBackObject[256];
static char callBackMethod[64];
static float batteryLevel = 1;
static float strengthSignal = 4;
static float strengthSignal2 = 4;

/* Returns no string (the caller's marshaller would free it). */
const char *_InitCallBackGameObject(const char *callBackObjectName, const char *callBackMethodName)
{
    strncpy(callBackObject, callBackObjectName, sizeof(callBackObject) - 1);
    strncpy(callBackMethod, callBackMethodName, sizeof(callBackMethod) - 1);
    return NULL;
}

float GetiOSBatteryLevel(void) { return batteryLevel; }
float GetStrengthSignal(void) { return strengthSignal; }
float GetStrengthSignal2(void) { return strengthSignal2; }

void SetiOSBatteryLevel(float level) { batteryLevel = level; }
void SetStrengthSignal(float level) { strengthSignal = level; }
void SetStrengthSignal2(float level) { strengthSignal2 = level; }
