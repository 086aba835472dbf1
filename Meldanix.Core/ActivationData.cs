/*
 * Holds two public string constants in Base64 form. Because they are const, their values are
 * copied into any calling assembly at compile time, so changing them requires those callers to be
 * rebuilt.
 */
namespace Meldanix.Core
{
    public sealed class ActivationData
    {
        public const string userInfo = "SHlsYW5kIFNvZnR3YXJl";
        public const string userSignature = "PFrsEcGQB70+coPl4AyHQRGn9llJHHmhuyooKBKpKp71eok1mrFajVBhlVmlukrbp9cYZ6JrDh/ypSu1uil08mZN9jIxdFWdRNYpALw5LSjfMVNqlyWbftjXmI53HEUStcpVDZ3248y/CRsQKALpw6wDcQPWsUE7mvXm8ua+V0IfRsCopO5xRbZjX7Uk0bKxeZJguHCAu2kFAfBblNELx2AY8PxJtuUezboHMr0XXgbXz9s3fZrCGFb1/VkcbHvGL1zHxdhltfIlq9mws03gAY4wlkR4Z72sfq/Wc1KURxkn3TJJXwo3FLRj/sjMq2uRZlvZHmY1Yxmii1lgNMUiaW5Q25f1m98xr7/T1xO7JmfZQ4RwPIHspZacI5tvx/JFvvbYFD6eXLHOWYZUpdrjUw4JEaZ2t0VRBnddveC3MW3Vk2z5AGzndYpP+u5MP5QDveyBXLViND7O8Rg7GcZfXh18AkEIHlN3H+kFRcmGkboNNiCr1QrcE+8tGni5JQ7XD2tAsbUXeVZsuAQE52A/LuPunS6HryCjhwDpVz2H9ufKJ2mWlFBrLxDVdJrYXndz37VdNXmm5LU2/yDI0pjQYKkL57VW+DsIEvffVuWG2+am8M0h5eYBR7TNUtaUIFjOC/8edmfDFIN6Ojo5BEZexYEeXYa1Hk5XIbv6rb4d5lA=";
    }
}
